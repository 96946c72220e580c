/*
 * Defines a data source through helper objects that a subclass supplies: a structure builder,
 * creator, updater, destructor, reader, inserter and info strings. The public operations are built
 * on those helpers. Create builds this source from another proxy's structure and can copy that
 * proxy's data, reporting through an optional active object. GetDatabaseStructure, Update and Drop
 * each fetch one helper and call it.
 */
using WinFormsAux;

using PortretDatabaseStructure;

namespace PortretFoundation
{
  public interface PDatabaseStructureBuilder
  {
    PDatabaseStructure BuildDatabaseStructure();
  }

  public interface PDataSourceCreator
  {
    void CreateDataSource(PDatabaseStructure databaseStructure);
  }

  public interface PDataSourceUpdater
  {
    void UpdateDataSource();
  }

  public interface PDataSourceDestructor
  {
    void DestructDataSource();
  }

  /// <summary>
  /// Open the reader first, then call ReadNextInstance until it returns false, taking
  /// GetCurrentInstance after each true result.
  /// </summary>
  public interface PDataReader
    : System.IDisposable
  {
    void Open();
    bool ReadNextInstance();
    PDataInstance GetCurrentInstance();
    void Close();
  }

  public interface PDataInserter
    : System.IDisposable
  {
    void Open();
    void InsertInstance(PDataInstance instance);
    void Commit();
    void Close();
  }

  public abstract class PDataSourceProxy
  {
    protected abstract PDatabaseStructureBuilder GetDatabaseStructureBuilder();
    protected abstract PDataSourceCreator GetDataSourceCreator();
    protected abstract PDataSourceUpdater GetDataSourceUpdater();
    protected abstract PDataSourceDestructor GetDataSourceDestructor();
    protected abstract PDataReader GetDataReader();
    protected abstract PDataInserter GetDataInserter();

    /// <summary>
    /// Maps a key such as "DataImported" to display text. The keys passed to string.Format must
    /// yield a format containing {0} for the count.
    /// </summary>
    protected abstract string GetInfoString(string name);

    public PDatabaseStructure GetDatabaseStructure()
    {
      PDatabaseStructureBuilder databaseStructureBuilder =
        GetDatabaseStructureBuilder();

      return databaseStructureBuilder.BuildDatabaseStructure();
    }

    /// <summary>
    /// dataSourceProxy is the source of the structure and data, and this proxy is the target.
    /// </summary>
    public void Create(PDataSourceProxy dataSourceProxy,
      bool importData, ActiveObject<PMessage> activeObject)
    {
      // With a null activeObject, every message and cancel check is skipped, so Create runs until
      // it completes or throws.
      bool logging = activeObject != null;
      if( logging )
      {
        // This message uses the source proxy's info string, while the later messages use the
        // target's own.
        activeObject.AddMessage(new PMessage(PMessageType.Information,
          dataSourceProxy.GetInfoString("DatabaseStructureCollection")));
      }

      PDatabaseStructure databaseStructure =
        dataSourceProxy.GetDatabaseStructure();

      // A cancel here returns before the try block, so Drop is not called; nothing has been
      // created yet.
      if( ( logging ) && ( activeObject.CancelRequested ) )
      {
        activeObject.CancelSucceeded();
        return;
      }

      if( logging )
      {
        activeObject.AddMessage(new PMessage(PMessageType.Information,
          GetInfoString("DataSourceCreating")));
      }

      // drop stays true until the whole sequence succeeds. Any exception or cancel-return inside
      // the try block therefore runs Drop in finally, which removes the partly created target.
      bool drop = true;
      try
      {
        PDataSourceCreator dataSourceCreator = GetDataSourceCreator();
        dataSourceCreator.CreateDataSource(databaseStructure);

        if( importData )
        {
          if( ( logging ) && ( activeObject.CancelRequested ) )
          {
            activeObject.CancelSucceeded();
            return;
          }

          if( logging )
          {
            activeObject.AddMessage(new PMessage(PMessageType.Information,
              GetInfoString("DataImporting")));
          }

          ulong instanceCount = 0;
          // Each instance read from the source is inserted into the target at once. Commit runs
          // only after the reader is exhausted, so a cancel or exception skips it, and the using
          // blocks still dispose both objects.
          using( PDataInserter dataInserter = GetDataInserter() )
          {
            dataInserter.Open();
            using( PDataReader dataReader = dataSourceProxy.GetDataReader() )
            {
              dataReader.Open();
              while( dataReader.ReadNextInstance() )
              {
                dataInserter.InsertInstance(dataReader.GetCurrentInstance());
                instanceCount++;
                if( logging )
                {
                  // One Action message is sent per instance; after the third instance, for
                  // example, the "InstancesImported" format receives 3.
                  activeObject.AddMessage(new PMessage(PMessageType.Action,
                    string.Format(GetInfoString("InstancesImported"),
                    instanceCount)));
                }

                if( ( logging ) && ( activeObject.CancelRequested ) )
                {
                  activeObject.CancelSucceeded();
                  return;
                }
              }
            }

            dataInserter.Commit();
          }

          if( logging )
          {
            activeObject.AddMessage(new PMessage(PMessageType.Information,
              string.Format(GetInfoString("DataImported"), instanceCount)));
          }
        }

        // This is reached only when creation, and import if requested, finish without a cancel or
        // an exception.
        drop = false;
      }
      finally
      {
        // Drop acts on this target proxy, never on the source.
        if( drop )
          Drop();
      }

      if( logging )
      {
        activeObject.AddMessage(new PMessage(PMessageType.Information,
          GetInfoString("DataSourceCompletelyCreated")));
      }
    }

    public void Update()
    {
      PDataSourceUpdater dataSourceUpdater = GetDataSourceUpdater();
      dataSourceUpdater.UpdateDataSource();
    }

    public void Drop()
    {
      PDataSourceDestructor dataSourceDestructor = GetDataSourceDestructor();
      dataSourceDestructor.DestructDataSource();
    }
  }
}
