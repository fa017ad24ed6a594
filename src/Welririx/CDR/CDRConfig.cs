using Welririx.CDR;

namespace Welririx.Core.ConfigurationNew.Derived.CDR
{
	/// <summary>
	/// The CDR product's settings: whether refunds need a supervisor's approval. Read from the
	/// appSettings "CDR.RefundFeeRequiresApproval" and "CDR.RefundOverpaymentsRequiresApproval";
	/// a missing or unreadable setting means approval is required.
	/// </summary>
	public class CDRConfig
	{
		public CDRConfig()
		{
			RefundFeeApproval = ReadSetting("CDR.RefundFeeRequiresApproval");
			RefundOverpaymentApproval = ReadSetting("CDR.RefundOverpaymentsRequiresApproval");
		}

		public bool RefundFeeApproval { get; set; }
		public bool RefundOverpaymentApproval { get; set; }

		public bool RefundFeeRequiresApproval(CDRProductFamily family)
		{
			return RefundFeeApproval;
		}

		public bool RefundOverpaymentsRequiresApproval(CDRProductFamily family)
		{
			return RefundOverpaymentApproval;
		}

		private static bool ReadSetting(string name)
		{
			string value = ServerApplication.AppSetting(name);
			bool setting;
			return value == null || !bool.TryParse(value.Trim(), out setting) || setting;
		}
	}
}
