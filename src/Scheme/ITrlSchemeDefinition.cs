/*
 * Contract for a node that exposes its BaseTrlDefinition.
 */
using System.Diagnostics.CodeAnalysis;
namespace Quest.Toad.Odbc.Scheme
{
    public interface ITrlSchemeDefinition
    {
        BaseTrlDefinition Definition
        {
            get;
        }
    }
}
