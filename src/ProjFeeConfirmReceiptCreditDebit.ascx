<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:EditBox id="ebCardType" runat="server" Label="Card" Bind="FeePayment.CardType" ReadOnly="true" />
<wx:EditBox id="ebPaymentAmt" runat="server" Label="Payment Amount" Bind="FeePayment.PaymentAmount" ReadOnly="true" />
<wx:EditBox id="ebAmtConfirmed" runat="server" Label="Amount Confirmed" Bind="FeePayment.AmountConfirmed" ReadOnly="true" />
<wx:EditBox id="ebConfirmAmt" runat="server" Label="Confirm Amount" DataType="Decimal" />
<wx:EditBox id="ebComments" runat="server" Label="Comments" Bind="FeePayment.Comments" ReadOnly="true" />
