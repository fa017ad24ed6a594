<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeSupervisor" %>
<wx:GroupBox id="gbFeeSupervisor" runat="server" Text="Supervisor">
	<wx:EditBox id="ebUserName" runat="server" Label="User Name" />
	<wx:EditBox id="ebPassword" runat="server" Label="Password" Password="true" />
	<wx:Grid id="gEscrowAccount" runat="server">
		<wx:GridColumn id="gcEscrowAccount" runat="server" Header="Escrow Account" Bind="EscrowAccount" />
	</wx:Grid>
</wx:GroupBox>
<wx:GroupBox id="gbComments" runat="server" Text="Comments">
	<wx:HTMLComments id="HTMLSupervisorComments" runat="server" Label="Comments" />
</wx:GroupBox>
<wx:NavigationBar id="nbFeeSupervisor" runat="server">
	<wx:Button id="btnFeeSupervisorClose" runat="server" Text="Close" Predefined="Close" />
</wx:NavigationBar>
