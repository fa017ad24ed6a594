<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjFeeConfirmReceiptCheck" %>
<wx:EditBox id="ebCheckNumber" runat="server" Label="Check Number" Bind="FeePayment.CheckNumber" ReadOnly="true" />
<wx:EditBox id="ebCheckID" runat="server" Label="Check ID" Bind="FeePayment.CheckID" ReadOnly="true" />
<wx:EditBox id="ebCheckName" runat="server" Label="Name on Check" Bind="FeePayment.CheckName" ReadOnly="true" />
<wx:EditBox id="ebCheckBank" runat="server" Label="Bank" Bind="FeePayment.CheckBank" ReadOnly="true" />
<wx:EditBox id="ebPaymentAmt" runat="server" Label="Payment Amount" Bind="FeePayment.PaymentAmount" ReadOnly="true" />
<wx:EditBox id="ebAmtConfirmed" runat="server" Label="Amount Confirmed" Bind="FeePayment.AmountConfirmed" ReadOnly="true" />
<wx:EditBox id="ebConfirmAmt" runat="server" Label="Confirm Amount" DataType="Decimal" />
<wx:EditBox id="ebComments" runat="server" Label="Comments" Bind="FeePayment.Comments" ReadOnly="true" />
