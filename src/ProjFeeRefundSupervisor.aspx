<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeRefundSupervisor" %>
<wx:GroupBox id="gbFeeRefundSupervisor" runat="server" Text="Supervisor">
	<wx:EditBox id="ebUserName" runat="server" Label="User Name" Bind="SupervisorApproval.Supervisor.UserName" />
	<wx:EditBox id="ebPassword" runat="server" Label="Password" Password="true" />
</wx:GroupBox>
<wx:GroupBox id="gbComments" runat="server" Text="Comments">
	<wx:HTMLComments id="HTMLSupervisorComments" runat="server" Label="Comments" Bind="SupervisorApproval.Comments" />
</wx:GroupBox>
<wx:NavigationBar id="nbFeeRefundSupervisor" runat="server">
	<wx:Button id="btnSupervisorPrevious" runat="server" Text="Previous" Event="OnFeeRefundPrevious" />
	<wx:Button id="btnSupervisorRefund" runat="server" Text="Refund" Event="OnFeeRefund" />
</wx:NavigationBar>
