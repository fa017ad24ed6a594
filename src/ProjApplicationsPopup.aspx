<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" HeaderTitle="Project Applications" %>
<wx:Grid id="gProjApplications" runat="server" KeyColumn="ApplicationNumber">
	<wx:GridColumn id="gcProjAppKey" runat="server" Header="Key" Bind="ProjectApplication.ProjectApplicationKey" InternalColumnID="ProjectApplicationKey" />
	<wx:GridColumn id="gcProjAppNumber" runat="server" Header="Application Number" Bind="ApplicationNumber" />
	<wx:GridColumn id="gcProjAppType" runat="server" Header="Type" Bind="ApplicationType" />
	<wx:GridColumn id="gcProjAppOverpayment" runat="server" Header="Overpayment" Bind="TotalOverpayments" />
</wx:Grid>
<wx:NavigationBar id="nbProjApplicationsPopup" runat="server">
	<wx:Button id="btnProjApplicationsOK" runat="server" Text="OK" Event="OnPopupOK" />
	<wx:Button id="btnProjApplicationsCancel" runat="server" Text="Cancel" Event="OnPopupCancel" />
</wx:NavigationBar>
