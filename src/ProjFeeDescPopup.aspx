<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" HeaderTitle="Fee Types" %>
<wx:Grid id="gFeeTypes" runat="server" KeyColumn="APPROJFEETYPEKEY">
	<wx:GridColumn id="gcFeeTypeKey" runat="server" Header="Fee Type" Bind="FeeType.FeeTypeKey" InternalColumnID="APPROJFEETYPEKEY" />
	<wx:GridColumn id="gcFeeGroup" runat="server" Header="Fee Group" Bind="FeeType.FeeLibraryType.FeeGroup" InternalColumnID="FeeGroup" />
	<wx:GridColumn id="gcFeeCode" runat="server" Header="Fee Code" Bind="FeeType.FeeLibraryType.FeeCode" InternalColumnID="FeeCode" />
	<wx:GridColumn id="gcFeeDescription" runat="server" Header="Description" Bind="FeeType.FeeLibraryType.FeeDescription" InternalColumnID="FeeDescription" />
</wx:Grid>
<wx:NavigationBar id="nbFeeDescPopup" runat="server">
	<wx:Button id="btnFeeDescOK" runat="server" Text="OK" Event="OnPopupOK" />
	<wx:Button id="btnFeeDescCancel" runat="server" Text="Cancel" Event="OnPopupCancel" />
</wx:NavigationBar>
