/*
 * Tests an OperationScope value for the local or remote flag; a value containing both the
 * LocalScope and RemoteScope bits passes both tests.
 */
namespace EvvoLor
{
    public static class OperationScopeExtensions
    {
        public static bool IsLocalOperation(this OperationScope scope)
        {
            return (scope & OperationScope.LocalScope) == OperationScope.LocalScope;
        }

        public static bool IsRemoteOperation(this OperationScope scope)
        {
            return (scope & OperationScope.RemoteScope) == OperationScope.RemoteScope;
        }

    }
}
