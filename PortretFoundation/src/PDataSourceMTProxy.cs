/*
 * Runs the operations of a wrapped data source proxy through an active object. Each Begin method
 * hands a private method to activeObject.PerformTask and returns its bool. Values pass through
 * fields: GetDatabaseStructure stores its result for the GetDatabaseStructureResult property to
 * read, and BeginCreate stores its arguments for Create to read when the task runs.
 */
using WinFormsAux;

using PortretDatabaseStructure;

namespace PortretFoundation
{
  public class PDataSourceMTProxy<PDataSourceProxyType>
    where PDataSourceProxyType : PDataSourceProxy
  {
    protected readonly PDataSourceProxyType dataSourceProxy;

    private readonly ActiveObject<PMessage> activeObject;
    /// <summary>
    /// This stays null until a GetDatabaseStructure task has run.
    /// </summary>
    private PDatabaseStructure getDatabaseStructureResult;

    private PDataSourceProxy tempDataSourceProxy;
    private bool tempImportData;

    public PDataSourceMTProxy(PDataSourceProxyType dataSourceProxy)
    {
      this.dataSourceProxy = dataSourceProxy;
      activeObject = new ActiveObject<PMessage>();
    }

    public IMainActiveObject<PMessage> ActiveObject
    {
      get
      {
        return activeObject;
      }
    }

    public bool BeginGetDatabaseStructure()
    {
      return activeObject.PerformTask(new TaskDelegate(GetDatabaseStructure));
    }

    private void GetDatabaseStructure()
    {
      this.getDatabaseStructureResult = dataSourceProxy.GetDatabaseStructure();
    }

    public PDatabaseStructure GetDatabaseStructureResult
    {
      get
      {
        return getDatabaseStructureResult;
      }
    }

    public bool BeginCreate(PDataSourceProxy dataSourceProxy, bool importData)
    {
      // These are read when Create executes, not when BeginCreate returns. A later BeginCreate
      // call replaces them.
      this.tempDataSourceProxy = dataSourceProxy;
      this.tempImportData = importData;
      return activeObject.PerformTask(new TaskDelegate(Create));
    }

    private void Create()
    {
      // The wrapped proxy is the target and tempDataSourceProxy is the source. Passing
      // activeObject turns on progress messages and cancellation checks inside Create.
      dataSourceProxy.Create(tempDataSourceProxy, tempImportData,
        activeObject);
    }

    public bool BeginUpdate()
    {
      return activeObject.PerformTask(new TaskDelegate(Update));
    }

    private void Update()
    {
      dataSourceProxy.Update();
    }

    public bool BeginDrop()
    {
      return activeObject.PerformTask(new TaskDelegate(Drop));
    }

    private void Drop()
    {
      dataSourceProxy.Drop();
    }
  }
}
