namespace EvvoLor.Backends
{
    /// <summary>
    /// A MELSANOR backend (REST backend and Data backend); see MelsanorBackend.
    /// </summary>
    public interface IMelsanorBackend
    {
    }
}
