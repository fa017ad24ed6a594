<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjFeeTransferOverpayment" HeaderTitle="Transfer Overpayment" %>
<wx:GroupBox id="GroupBox1" runat="server" Text="Application">
	<wx:EditBox id="ebApNumber" runat="server" Label="Application Number" Bind="ProjectApplication.ApplicationNumber" ReadOnly="true" />
	<wx:EditBox id="ebApplicationType" runat="server" Label="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" ReadOnly="true" />
	<wx:EditBox id="ebApplTypeDesc" runat="server" Label="Description" Bind="ProjectApplication.ApplicationType.Description" ReadOnly="true" />
</wx:GroupBox>
<wx:GroupBox id="gbTransfer" runat="server" Text="Transfer">
	<wx:EditBox id="ebOverpaymentAmt" runat="server" Label="Total Overpayment" Bind="ProjectApplication.Application.TotalOverpayments" ReadOnly="true" />
	<wx:EditBox id="ebTransferTo" runat="server" Label="Transfer To" Bind="TransTo.ApplicationNumber" PopupEvent="OnProjApplicationsPopup" />
	<wx:EditBox id="ebTransferAmt" runat="server" Label="Transfer Amount" Bind="FeeTransaction.Amount" DataType="Decimal" />
	<wx:EditBox id="ebAdjReason" runat="server" Label="Reason" Bind="FeeTransaction.AdjustmentReason" />
	<wx:EditBox id="ebAuth" runat="server" Label="Authorization" Bind="FeeTransaction.Authorization" />
	<wx:EditBox id="ebComments" runat="server" Label="Comments" Bind="FeeTransaction.Comments" />
</wx:GroupBox>
<wx:NavigationBar id="nbProjFeeTransfer" runat="server">
	<wx:Button id="btnTransfer" runat="server" Text="Transfer" Event="OnFeeTransferOverpayment" />
	<wx:Button id="btnTransferClose" runat="server" Text="Close" Predefined="Close" />
</wx:NavigationBar>
