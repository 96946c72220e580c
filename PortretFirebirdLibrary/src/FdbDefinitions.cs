namespace PortretFirebirdLibrary
{
    #region Вспомогательные перечисления и константные данные

    /// <summary>
    /// Определение размера страницы fdb-файла.
    /// </summary>
    public enum FdbPageSize
    {
        /// <summary>
        /// Values follow declaration order, from 0 for 1024 up to 4 for 16384.
        /// </summary>
        PageSize1024,
        PageSize2048,
        PageSize4096,
        PageSize8192,
        PageSize16384
    }

    /// <summary>
    /// Определение кодировки базы данных.
    /// </summary>
    public enum FdbCharset
    {
        /// <summary>
        /// Database character sets offered for a new file.
        /// </summary>
        WIN1251,
        UTF8
    }

    /// <summary>
    /// Основные константные данные для определения fdb-файла.
    /// </summary>
    public static class FdbConsts
    {
        /// <summary>
        /// Максимальная длина, используемая для объявления атрибута строкового типа.
        /// </summary>
        public const int VarcharMaxLength = 32765;

        /// <summary>
        /// Максимальная длина, используемая для объявления атрибута числового типа.
        /// </summary>
        public const int NumericMaxLength = 18;
    }

    #endregion
}
