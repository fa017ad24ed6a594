<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjAdjustFeeGrid" HeaderTitle="Adjust Fees" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Application">
	<wx:EditBox id="ebApNumber" runat="server" Label="Application Number" Bind="ProjectApplication.ApplicationNumber" ReadOnly="true" />
	<wx:EditBox id="ebApplicationType" runat="server" Label="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" ReadOnly="true" />
	<wx:EditBox id="ebApplTypeDesc" runat="server" Label="Description" Bind="ProjectApplication.ApplicationType.Description" ReadOnly="true" />
</wx:GroupBox>
<wx:Grid id="gAdjustFeeGrid" runat="server">
	<wx:GridColumn id="gcAdjFeeKey" runat="server" Header="Fee" Bind="Fee.ApplicationFeeKey" InternalColumnID="ApplicationFeeKey" />
	<wx:GridColumn id="gcAdjFeeDesc" runat="server" Header="Description" Bind="FeeDescription" />
</wx:Grid>
<wx:NavigationBar id="nbProjAdjustFee" runat="server">
	<wx:Button id="btnAdjustClose" runat="server" Text="Close" Predefined="Close" />
</wx:NavigationBar>
