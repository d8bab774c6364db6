using System;

namespace EvvoLor
{
    [Flags]
    public enum OperationScope
    {
        LocalScope = 1,
        RemoteScope = 2,
        AutomaticScope = LocalScope | RemoteScope
    }

    /// <summary>
    /// Deleted leaves objects marked deleted out; IncludeAllInSyncScope asks for everything in the sync scope.
    /// </summary>
    [Flags]
    public enum FilterOptions
    {
        None = 0,
        Deleted = 1,
        IncludeAllInSyncScope = 2
    }

    public enum MelsanorResponseStatus
    {
        None = 0,
        Completed,
        Error
    }

    public enum MelsanorEnvironment
    {
        InternalTestingEnvironment,
        InternalDevelopmentEnvironment,
        ExternalTestingEnvironment,
        ExternalStagingEnvironment,
        ExternalProductionEnvironment
    }
}
