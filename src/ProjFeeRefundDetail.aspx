<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" HeaderTitle="Fee Refund" %>
<wx:GroupBox id="gbFeeRefund" runat="server" Text="Refund">
	<wx:EditBox id="ebFeeDescription" runat="server" Label="Fee" Bind="Fee.FeeDescription" ReadOnly="true" />
	<wx:EditBox id="ebFeeAmount" runat="server" Label="Refundable Amount" ReadOnly="true" />
	<wx:EditBox id="ebRefundAmount" runat="server" Label="Refund Amount" Bind="Fee.TotalAmount" DataType="Decimal" />
	<wx:EditBox id="ebAdjReason" runat="server" Label="Reason" Bind="FeeTransaction.AdjustmentReason" />
	<wx:EditBox id="ebAuth" runat="server" Label="Authorization" Bind="FeeTransaction.Authorization" />
	<wx:EditBox id="ebComments" runat="server" Label="Comments" Bind="FeeTransaction.Comments" />
</wx:GroupBox>
<wx:NavigationBar id="nbFeeRefund" runat="server">
	<wx:Button id="btnFeeRefundPrevious" runat="server" Text="Previous" Event="OnFeeRefundPrevious" />
	<wx:Button id="btnFeeRefund" runat="server" Text="Refund" Event="OnFeeRefund" />
</wx:NavigationBar>
