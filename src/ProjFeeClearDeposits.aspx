<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeClearDeposits" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Application">
	<wx:EditBox id="ebApNumber" runat="server" Label="Application Number" Bind="ProjectApplication.ApplicationNumber" ReadOnly="true" />
	<wx:EditBox id="ebApplicationType" runat="server" Label="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" ReadOnly="true" />
	<wx:EditBox id="ebApplTypeDesc" runat="server" Label="Description" Bind="ProjectApplication.ApplicationType.Description" ReadOnly="true" />
</wx:GroupBox>
<wx:GroupBox id="gbDeposits" runat="server" Text="Deposits">
	<wx:Grid id="gDepositAccts" runat="server" Bind="ProjectApplication.Deposits" Multiple="true" KeyColumn="ApplicationFeeKey">
		<wx:GridColumn id="gcDepositKey" runat="server" Header="Deposit" Bind="ApplicationFeeKey" />
		<wx:GridColumn id="gcDepositDesc" runat="server" Header="Description" Bind="FeeDescription" />
		<wx:GridColumn id="gcDepositAmount" runat="server" Header="Amount" Bind="TotalAmount" />
		<wx:GridColumn id="gcDepositPaid" runat="server" Header="Paid" Bind="TotalPaidAmount" />
	</wx:Grid>
	<wx:EditBox id="ebAdjReason" runat="server" Label="Reason" Bind="FeeTransaction.AdjustmentReason" />
	<wx:EditBox id="ebAuth" runat="server" Label="Authorization" Bind="FeeTransaction.Authorization" />
	<wx:EditBox id="ebComments" runat="server" Label="Comments" Bind="FeeTransaction.Comments" />
</wx:GroupBox>
<wx:NavigationBar id="NBProjFeeClearDeposits" runat="server">
	<wx:Button id="btnClearDeposits" runat="server" Text="Clear" Event="OnClearDeposits" />
	<wx:Button id="btnClearClose" runat="server" Text="Close" Predefined="Close" />
</wx:NavigationBar>
