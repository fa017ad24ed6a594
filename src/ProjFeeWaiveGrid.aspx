<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeWaiveGrid" HeaderTitle="Waive Fees" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Waivable Fees">
	<wx:Grid id="gFeeWaiveGrid" runat="server" Multiple="true" Event="OnFeeSelect" KeyColumn="ApplicationFeeKey">
		<wx:GridColumn id="gcWaiveFeeKey" runat="server" Header="Fee" Bind="Fee.ApplicationFeeKey" InternalColumnID="ApplicationFeeKey" />
		<wx:GridColumn id="gcWaiveFeeCode" runat="server" Header="Code" Bind="FeeCode" />
		<wx:GridColumn id="gcWaiveFeeDesc" runat="server" Header="Description" Bind="FeeDescription" />
		<wx:GridColumn id="gcWaiveTotal" runat="server" Header="Amount" Bind="Fee.TotalAmount" InternalColumnID="TotalAmount" />
		<wx:GridColumn id="gcWaivePenalty" runat="server" Header="Unpaid Penalty" Bind="Fee.TotalUnpaidPenaltyAmount" InternalColumnID="TotalUnpaidPenaltyAmount" />
	</wx:Grid>
	<wx:EditBox id="ebTotalSelectedFees" runat="server" Label="Total of Selected Fees" DataType="Decimal" ReadOnly="true" />
	<wx:EditBox id="ebWaiveComment" runat="server" Label="Comment" />
	<wx:CheckBox id="cbHideInApplication" runat="server" Label="Hide in Application" />
</wx:GroupBox>
<wx:NavigationBar id="nbProjFeeWaive" runat="server">
	<wx:Button id="btnWaive" runat="server" Text="Waive" Event="OnFeeWaive" />
	<wx:Button id="btnWaivePenalty" runat="server" Text="Waive Penalty" Event="OnWaiveLineItemPenalty" />
	<wx:Button id="btnWaiveClose" runat="server" Text="Close" Event="OnFeeWaiveClose" />
</wx:NavigationBar>
