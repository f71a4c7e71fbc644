/*
 * Exposes one transfer_history record as typed properties, turning its status text into a
 * TransferStatus value.
 */
namespace ELVABEX.MVCS.Model
{
	public class TransferHistoryEntity : Entity
	{
		public enum TransferStatus
		{
			Unknown,
			Sold,
			Bought
		}

		public const string TypeName = "transfer_history";

		public TransferHistoryEntity (System.Collections.Generic.IDictionary<string, object> dict) : base (TransferHistoryEntity.TypeName, TransferHistoryEntity.TypeName, dict)
		{
		}

		public int Age
		{
			get
			{
				return this.MapToInt ("age", 0);
			}
		}

		public string Firstname
		{
			get
			{
				return this.MapToString ("firstname", string.Empty);
			}
		}

		public int MarketValue
		{
			get
			{
				return this.MapToInt ("mv", 0);
			}
		}

		public int SalesValue
		{
			get
			{
				return this.MapToInt ("sv", 0);
			}
		}

		public TransferStatus Status
		{
			get
			{
				return this.MapToTransferStatus ("status");
			}
		}

		public string Surname
		{
			get
			{
				return this.MapToString ("surname", string.Empty);
			}
		}

		public System.DateTime TransferStamp
		{
			get
			{
				return this.MapToDateTime ("stamp", new System.DateTime ());
			}
		}

		public static TransferStatus GetStatusFromString(string status)
		{
			// Matches exact lower-case text only: sold gives Sold, bought gives Bought, and
			// anything else, including Sold or an empty string, gives Unknown. Being static, it
			// also works on raw text outside an entity.
			switch (status)
			{
			case "sold":
				return TransferStatus.Sold;
			case "bought":
				return TransferStatus.Bought;
			default:
				return TransferStatus.Unknown;
			}
		}

		private TransferStatus MapToTransferStatus(string statusKey)
		{
			// Convert.ToString turns a null value into an empty string, which maps to Unknown.
			string streamVal = System.Convert.ToString (this [statusKey]);
			return GetStatusFromString (streamVal);
		}
	}
}
