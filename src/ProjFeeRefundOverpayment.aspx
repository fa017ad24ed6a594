<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeRefundOverpayment" HeaderTitle="Refund Overpayment" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Refund">
	<wx:EditBox id="ebOverpaymentAmt" runat="server" Label="Total Overpayment" Bind="ProjectApplication.Application.TotalOverpayments" ReadOnly="true" />
	<wx:EditBox id="ebRefundAmt" runat="server" Label="Refund Amount" Bind="FeeTransaction.Amount" DataType="Decimal" />
	<wx:EditBox id="ebAdjReason" runat="server" Label="Reason" Bind="FeeTransaction.AdjustmentReason" />
	<wx:EditBox id="ebAuth" runat="server" Label="Authorization" Bind="FeeTransaction.Authorization" />
	<wx:EditBox id="ebComments" runat="server" Label="Comments" Bind="FeeTransaction.Comments" />
</wx:GroupBox>
<wx:NavigationBar id="nbProjRefundOverpaymentDetail" runat="server">
	<wx:Button id="btnOverpaymentPrevious" runat="server" Text="Previous" Event="OnFeeRefundPrevious" />
	<wx:Button id="btnApproval" runat="server" Text="Approval" Predefined="Custom" Event="OnFeeRefundDetailOverpaymentNext" />
	<wx:Button id="btnRefund" runat="server" Text="Refund" Event="OnFeeRefundDetailOverpaymentNext" />
</wx:NavigationBar>
