<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeRefundOverpaymentApplicant" HeaderTitle="Refund Overpayment" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Application">
	<wx:EditBox id="ebApNumber" runat="server" Label="Application Number" Bind="ProjectApplication.ApplicationNumber" ReadOnly="true" />
	<wx:EditBox id="ebApplicationType" runat="server" Label="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" ReadOnly="true" />
	<wx:EditBox id="ebApplTypeDesc" runat="server" Label="Description" Bind="ProjectApplication.ApplicationType.Description" ReadOnly="true" />
</wx:GroupBox>
<wx:Grid id="gApplicants" runat="server" Bind="ProjectApplication.Applicants" KeyColumn="ApplicantKey">
	<wx:GridColumn id="gcApplicantKey" runat="server" Header="Applicant" Bind="ApplicantKey" />
	<wx:GridColumn id="gcApplicantName" runat="server" Header="Name" Bind="Name" />
	<wx:GridColumn id="gcPrimaryApplicant" runat="server" Header="Primary Applicant" Bind="IsPrimary" />
	<wx:GridColumn id="gcRespAccountHolder" runat="server" Header="Responsible Account Holder" Bind="IsResponsibleAccountHolder" />
</wx:Grid>
<wx:NavigationBar id="nbProjRefundOverpayment" runat="server">
	<wx:Button id="btnApplicantNext" runat="server" Text="Next" Event="OnRefundOverpaymentApplicantNext" />
	<wx:Button id="btnApplicantClose" runat="server" Text="Close" Event="OnFeeRefundClose" />
</wx:NavigationBar>
