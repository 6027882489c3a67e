using Quest.Toad.Loading;
using Quest.Toad.Odbc.Scheme;

namespace Quest.Toad.Odbc.Loading
{
    /// <summary>
    /// Registers this assembly's startup work. Both steps run at high priority so that SQL events
    /// and identifier quoting are set up before other code uses them.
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
                                  new InitStep(InitPriority.HIGH, OdbcQuoteFunction.Init)
                        );
            }
        }

        #endregion
    }
}
