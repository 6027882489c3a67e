/*
 * Opens plugin connections through Sources against a SQLite source and a Postgres source, checks
 * the DBMS name, version and browser definition they report, and closes them. Failed connects (a
 * wrong password, an unknown driver) are expected to throw DatabaseException with the driver's or
 * the driver manager's text. A raw OdbcException from a query is expected to become a
 * DatabaseException through NotificationManager. Connections are closed in finally blocks, so a
 * failed assertion still frees them.
 */
using System;
using System.Data.Odbc;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Xunit;

namespace Quest.Toad.Odbc.Tests
{
	public class ConnectTests
	{
		[Fact]
		public void ConnectsToSqliteAndDisconnects()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			Assert.True(connection.Open);
			Assert.Equal("SQLite", connection.OdbcDBType);
			Assert.Equal(3, connection.Version.Major);
			connection.Close();
			Assert.False(connection.Open);
		}

		[Fact]
		public void ConnectsToPostgresAndBuildsItsBrowserDefinition()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.Postgres);
			try
			{
				Assert.Equal("PostgreSQL", connection.OdbcDBType);
				Assert.True(connection.Version >= new DatabaseVersion(9, 0));
				Assert.Equal("PostgreSQL", connection.SchemeDefinition.Type);
				Assert.NotNull(connection.SchemeDefinition.GetType("TABLE"));
				Assert.Contains("PostgreSQL", connection.SupportBundleInfo);
			}
			finally
			{
				connection.Close();
			}
		}

		[Fact]
		public void DriverVersionDialogOpensWithContinueAndCancel()
		{
			// The dialog is looked up by name in the plugin's assembly and built through
			// reflection; the true argument lets Activator use a non-public parameterless
			// constructor.
			Type type = typeof(OdbcToadConnection).Assembly.GetType("Quest.Toad.Odbc.OdbcDriverInfoDialog");
			using (var dialog = (Form)Activator.CreateInstance(type, true))
			{
				dialog.Show();
				// Find with false searches only the form's direct child controls, so both buttons
				// must sit on the form itself.
				Assert.Contains(dialog.Controls.Find("btnCancel", false), c => c.Text == "Cancel" && ((IButtonControl)c).DialogResult == DialogResult.Cancel);
				Assert.Contains(dialog.Controls.Find("btnContinue", false), c => c.Text == "Continue");
				dialog.Close();
			}
		}

		[Fact]
		public void WrongPasswordEndsInTheDriversMessage()
		{
			// The bad password comes from replacing the exact text "PWD=odbcpass". If the Postgres
			// string held another password, Replace would change nothing, the connect would
			// succeed, and Assert.Throws would fail.
			string connectString = Sources.Postgres.Replace("PWD=odbcpass", "PWD=wrong");
			var error = Assert.Throws<DatabaseException>(() => Sources.Connect(connectString));
			Assert.Contains("password authentication failed", error.Message);
		}

		[Fact]
		public void MissingDriverEndsInTheDriverManagersMessage()
		{
			var error = Assert.Throws<DatabaseException>(() => Sources.Connect("Driver=No Such Driver;Database=x"));
			Assert.Contains("not found", error.Message);
		}

		[Fact]
		public void OdbcErrorOfAJobReachesTheHostAsDatabaseException()
		{
			OdbcToadConnection connection = Sources.Connect(Sources.NewSqlite());
			try
			{
				// The handle taken by Db() is given back by Release in the finally, even when the
				// query throws.
				var db = connection.Db();
				OdbcException odbcError;
				try
				{
					odbcError = Assert.Throws<OdbcException>(() => connection.Query("SELECT * FROM no_such_table").Read());
				}
				finally
				{
					connection.Release(db);
				}
				// The raw driver exception is handed to NotificationManager, and the test checks
				// that what comes back is a DatabaseException that still names the table.
				var translated = NotificationManager.Exception(this, odbcError);
				Assert.IsType<DatabaseException>(translated);
				Assert.Contains("no_such_table", translated.Message);
			}
			finally
			{
				connection.Close();
			}
		}
	}
}
