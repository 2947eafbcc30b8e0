/*
 * Serves the contract by loading all FoxTVSeries rows through a new data context.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace RadTreeViewWithWCFWeb
{
    public class Service1 : IService1
    {

        public List<FoxTVSery> GetTVSerie()
        {
            DataClasses1DataContext context = new DataClasses1DataContext();
            // ToList runs the query before returning.
            return (from item in context.FoxTVSeries select item).ToList();
        }


    }
}
