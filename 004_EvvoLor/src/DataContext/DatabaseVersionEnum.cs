namespace EvvoLor.DataContext
{
    /// <summary>
    /// Member names name the migration contexts: VersionN is EvvoLor.DataContext.VersionN.MelsanorDataContextVersionN.
    /// </summary>
    public enum DatabaseVersionEnum
    {
        Version0,
        Version1,
        Version2
    }

    internal interface IMigrationDataContext
    {
        /// <summary>
        /// Migrates the database to the given schema version; false when nothing was migrated.
        /// </summary>
        bool Migrate(int NextSchemaVersion);
    }
}
