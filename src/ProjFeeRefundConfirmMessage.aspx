<%@ Page Language="C#" Inherits="Welririx.CDR.ProjFeeRefundConfirmMessage" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Confirm">
	<wx:TextButton id="tbFeeRefundConfirm" runat="server" />
</wx:GroupBox>
<wx:NavigationBar id="NavigationBar1" runat="server">
	<wx:Button id="btnConfirmOK" runat="server" Text="OK" Event="OnFeeRefundConfirmOK" />
	<wx:Button id="btnConfirmCancel" runat="server" Text="Cancel" Event="OnFeeRefundConfirmCancel" />
</wx:NavigationBar>
