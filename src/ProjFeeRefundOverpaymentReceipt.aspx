<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeRefundOverpaymentReceipt" HeaderTitle="Refund Receipt" %>
<wx:GroupBox id="gbInfo" runat="server" Text="Receipt">
	<wx:Label id="lbAPNo" runat="server" Caption="Application Number" Bind="ProjectApplication.ApplicationNumber" />
	<wx:Label id="lbAPType" runat="server" Caption="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" />
	<wx:Label id="lbAPTypeDesc" runat="server" Caption="Description" Bind="ProjectApplication.ApplicationType.Description" />
	<wx:Label id="lbCustomer" runat="server" Caption="Customer" />
	<wx:Label id="lbAddr" runat="server" Caption="Address" />
	<wx:Label id="lbOverpayAmt" runat="server" Caption="Overpayment" />
	<wx:Label id="lbRefundAmt" runat="server" Caption="Refund Amount" />
	<wx:Label id="lbTransNo" runat="server" Caption="Transaction Number" />
	<wx:Label id="lbTransDateTime" runat="server" Caption="Transaction Date and Time" />
</wx:GroupBox>
<wx:NavigationBar id="nbProjFeeConfirmReceipt" runat="server">
	<wx:Button id="btnReceiptClose" runat="server" Text="Close" Event="OnFeeRefundClose" />
</wx:NavigationBar>
