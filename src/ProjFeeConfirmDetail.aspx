<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeConfirmDetail" %>
<wx:GroupBox id="gbPayment" runat="server" Text="Payment">
	<wx:EditBox id="ebPaymentMethod" runat="server" Label="Payment Method" Bind="FeePayment.PaymentMethod" ReadOnly="true" />
	<wx:EditBox id="ebPaymentRecdDate" runat="server" Label="Received" Bind="FeePayment.PaymentDate" ReadOnly="true" />
	<wx:UserControlContainer id="uccFeePaymentSwap" runat="server" />
</wx:GroupBox>
<wx:NavigationBar id="nbFeePaymentConfirm" runat="server">
	<wx:Button id="btnConfirmPrevious" runat="server" Text="Previous" Event="OnFeeConfirmPrevious" />
	<wx:Button id="btnConfirm" runat="server" Text="Confirm" Event="OnFeePaymentConfirm" />
</wx:NavigationBar>
