<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeRefundGrid" HeaderTitle="Fee Refund" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Application">
	<wx:EditBox id="ebApNumber" runat="server" Label="Application Number" Bind="ProjectApplication.ApplicationNumber" ReadOnly="true" />
	<wx:EditBox id="ebApplicationType" runat="server" Label="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" ReadOnly="true" />
	<wx:EditBox id="ebApplTypeDesc" runat="server" Label="Description" Bind="ProjectApplication.ApplicationType.Description" ReadOnly="true" />
</wx:GroupBox>
<wx:Grid id="gFeeRefundGrid" runat="server" KeyColumn="ApplicationFeeKey">
	<wx:GridColumn id="gcRefundFeeKey" runat="server" Header="Fee" Bind="Fee.ApplicationFeeKey" InternalColumnID="ApplicationFeeKey" />
	<wx:GridColumn id="gcRefundFeeCode" runat="server" Header="Code" Bind="FeeCode" />
	<wx:GridColumn id="gcRefundFeeDesc" runat="server" Header="Description" Bind="FeeDescription" />
	<wx:GridColumn id="gcRefundTotal" runat="server" Header="Amount" Bind="TotalAmount" />
	<wx:GridColumn id="gcRefundPaid" runat="server" Header="Paid" Bind="TotalPaidAmount" />
	<wx:GridColumn id="gcRefundable" runat="server" Header="Refundable" Bind="IsRefundable" />
</wx:Grid>
<wx:NavigationBar id="nbProjFeeRefund" runat="server">
	<wx:Button id="btnRefundGridNext" runat="server" Text="Next" Event="OnFeeRefundGridNext" />
	<wx:Button id="btnRefundGridClose" runat="server" Text="Close" Predefined="Close" />
</wx:NavigationBar>
