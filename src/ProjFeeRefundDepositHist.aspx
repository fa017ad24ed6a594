<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeRefundDeposits" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Application">
	<wx:EditBox id="ebApNumber" runat="server" Label="Application Number" Bind="ProjectApplication.ApplicationNumber" ReadOnly="true" />
	<wx:EditBox id="ebApplicationType" runat="server" Label="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" ReadOnly="true" />
	<wx:EditBox id="ebApplTypeDesc" runat="server" Label="Description" Bind="ProjectApplication.ApplicationType.Description" ReadOnly="true" />
</wx:GroupBox>
<wx:GroupBox id="Groupbox2" runat="server" Text="Refund">
	<wx:Grid id="gApplicants" runat="server" Bind="ProjectApplication.Applicants" KeyColumn="ApplicantKey">
		<wx:GridColumn id="gcHistApplicantKey" runat="server" Header="Applicant" Bind="ApplicantKey" />
		<wx:GridColumn id="gcHistApplicantName" runat="server" Header="Name" Bind="Name" />
	</wx:Grid>
	<wx:Grid id="gDepositAccts" runat="server" Bind="ProjectApplication.Deposits" KeyColumn="ApplicationFeeKey">
		<wx:GridColumn id="gcHistDepositKey" runat="server" Header="Deposit" Bind="ApplicationFeeKey" />
		<wx:GridColumn id="gcHistDepositDesc" runat="server" Header="Description" Bind="FeeDescription" />
	</wx:Grid>
	<wx:EditBox id="ebAdjReason" runat="server" Label="Reason" Bind="FeeTransaction.AdjustmentReason" />
	<wx:EditBox id="ebAuth" runat="server" Label="Authorization" Bind="FeeTransaction.Authorization" />
	<wx:EditBox id="ebComments" runat="server" Label="Comments" Bind="FeeTransaction.Comments" />
</wx:GroupBox>
<wx:NavigationBar id="NBProjFeeRefundDeposits" runat="server">
	<wx:Button id="btnRefundDepositsClose" runat="server" Text="Close" Predefined="Close" />
</wx:NavigationBar>
