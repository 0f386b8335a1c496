namespace SolveLio.Library
{
    /// <summary>
    /// Návratové hodnoty webové služby kompletace (nError).
    /// </summary>
    public enum Errors
    {
        /// <summary>
        /// Zero means the call succeeded.
        /// </summary>
        RET_OK = 0
    }
}
