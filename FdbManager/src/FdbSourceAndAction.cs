using PortretOracleLibrary;
using FdbManager.Properties;

namespace FdbManager
{
    /// <summary>
    /// Перечисление «Источник данных».
    /// </summary>
    public enum FdbSource
    {
        /// <summary>
        /// Осуществляется импорт из БД Oracle.
        /// </summary>
        Oracle,

        /// <summary>
        /// Осуществляется импорт из XML-файла.
        /// </summary>
        Xml
    }

    /// <summary>
    /// Перечисление «Действие».
    /// </summary>
    public enum FdbAction
    {
        /// <summary>
        /// Создание новой пустой БД Firebird.
        /// </summary>
        CreateDatabase,

        /// <summary>
        /// Обновление данных в БД.
        /// </summary>
        UpdateDatabase
    }
}
