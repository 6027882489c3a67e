using System.Diagnostics.CodeAnalysis;

namespace Quest.Toad.Odbc.Scheme
{
	/// <summary>
	/// Types of user, used to organize the database, DBA's need to see just enough
	/// information to do their job without getting overwhelmed; WYSIWYG, Application
	/// Designers would <B>not</B> like Toad to try and group the data differently than
	/// they wish to see it.
	/// </summary>
	/// <seealso cref="SchemeDefinition"/>
	public enum SchemeUserType
	{
		/// <summary>
		/// Application users, wish to see everything as it really is.
		/// </summary>
		Analyst,
		/// <summary>
		/// Application Designers, wish to see things the way that interacts with their designs.
		/// </summary>
		Developer,
		/// <summary>
		/// DBAs, wish to see things the way their world really is.
		/// </summary>
		DBA
	}
}
