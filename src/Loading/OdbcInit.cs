using Quest.Toad.Loading;
using Quest.Toad.Odbc.Scheme;

namespace Quest.Toad.Odbc.Loading
{
    /// <summary>
    /// Registers this assembly's startup work. The steps run at high priority so that SQL events,
    /// identifier quoting and the translation of ODBC errors are set up before other code uses them.
    /// </summary>
    sealed class OdbcInit : IAssemblyInit
    {
        #region IAssemblyInit Members

        public InitSteps GetInitializationSteps
        {
            get
            {
                return
                    new InitSteps(new InitStep(InitPriority.HIGH, CommonSQLEvents.Init),
                                  new InitStep(InitPriority.HIGH, OdbcQuoteFunction.Init),
                                  new InitStep(InitPriority.HIGH, OdbcExceptionWrapper.Init)
                        );
            }
        }

        #endregion
    }
}
