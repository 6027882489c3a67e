/*
 * Cache for ODBC objects that settles open transactions on its connection before discarding cached
 * data, by asking the user whether to commit or roll back. Every create, alter and drop
 * notification leads to that same invalidation with update set to true.
 */
using System;
using System.Windows.Forms;
using Quest.Toad.Cache;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Trl;
using Quest.Toad.Notification;
using Quest.FastData;

namespace Quest.Toad.Odbc.LiveCache {
	[Serializable]
	public class OdbcCache : SimpleObjectCache {
		public OdbcCache(ITrl trl, object data)
			: base(trl, data) {
		}

		/// <summary>
		/// Nothing is invalidated when the connection is null, or when the dialog returns anything
		/// other than Yes or No; the cache then keeps its data and the transaction stays open.
		/// </summary>
		public override void InvalidateCache(bool update) {
			if (Trl.Connection != null) {
				if (Trl.Connection.CheckForTransactions()) {
					DialogResult ret = ConfirmationForm.Show(Confirmations.ConfirmCommit, ConfirmationButtons.YesNo, Global.ApplicationTitle, Global.GetString(typeof(OdbcCache), "You have uncommitted changes on connection {0}. Do you want to commit them?", Trl.Connection.Name));
					if (ret == DialogResult.Yes) {
						Trl.Connection.Commit();
						base.InvalidateCache(update);
					} else if (ret == DialogResult.No) {
						Trl.Connection.Rollback();
						base.InvalidateCache(update);
					}
				} else {
					base.InvalidateCache(update);
				}
			}
		}

		#region Notification

		public override void DropNotification(DBObjectEventArgs args) {
			InvalidateCache(true);
		}

		public override void DBObjectDropNotification(object sender, DBObjectEventArgs args) {
			InvalidateCache(true);
		}

		public override void DBObjectCreateNotification(object sender, DBObjectEventArgs args) {
			InvalidateCache(true);
		}

		public override void DBObjectAlterNotification(object sender, DBObjectEventArgs args) {
			InvalidateCache(true);
		}
		#endregion
	}
}
