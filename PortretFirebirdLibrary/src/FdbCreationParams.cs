namespace PortretFirebirdLibrary
{
    /// <summary>
    /// Позволяет указать параметры создаваемой Firebird - базы данных.
    /// </summary>
    public class FdbCreationParams
    {
        /// <summary>
        /// Примитивное поле FdbCreationParams:PageSize.
        /// </summary>
        public readonly FdbPageSize PageSize;
        /// <summary>
        /// Примитивное поле FdbCreationParams:CharSet.
        /// </summary>
        public readonly FdbCharset CharSet;

        /// <summary>
        /// Конструктор FdbCreationParams.
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="charSet"></param>
        public FdbCreationParams(FdbPageSize pageSize, FdbCharset charSet)
        {
            // No validation happens here. An undefined enum value is stored as given and only
            // fails later, when FdbConvert converts it.
            PageSize = pageSize;
            CharSet = charSet;
        }
    }
}
