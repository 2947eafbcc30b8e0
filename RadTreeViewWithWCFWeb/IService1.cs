/*
 * WCF service contract exposing one operation that returns FoxTVSery rows as a list.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace RadTreeViewWithWCFWeb
{
    [ServiceContract]
    public interface IService1
    {
        [OperationContract]
        List<FoxTVSery> GetTVSerie();
    }
}
