namespace EVRINO.BelsaTix.Infos.OsParams
{
    /// <summary>
    /// Тип ОС приложения (передается в Api как AppType)
    /// </summary>
    public enum EnumOsTypes
    {
        /// <summary>
        /// Windows
        /// </summary>
        Windows = 1
    }
}
