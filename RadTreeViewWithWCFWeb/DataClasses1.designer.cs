using System;
using System.Runtime.Serialization;
using System.Configuration;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace RadTreeViewWithWCFWeb
{
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.FoxTVSeries")]
    [DataContract]
    public class FoxTVSery
    {
        private int _NodeID;
        private System.Nullable<int> _ParentID;

        private string _NodeText;
        public FoxTVSery()
        {
            
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NodeID", AutoSync = AutoSync.Always, DbType = "Int NOT NULL IDENTITY", IsDbGenerated = true)]
        [DataMember(Order = 1)]
        public int NodeID
        {
            get
            {
                return this._NodeID;
            }
            set
            {
                if ((this._NodeID != value))
                {
                     this._NodeID = value;
                    
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ParentID", DbType = "Int")]
        [DataMember(Order = 2)]
        public System.Nullable<int> ParentID
        {
            get
            {
                return this._ParentID;
            }
            set
            {
                if ((this._ParentID != value))
                {
                      this._ParentID = value;
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_NodeText", DbType = "Text", UpdateCheck = UpdateCheck.Never)]
        [DataMember(Order = 3)]
        public string NodeText
        {
            get
            {
                return this._NodeText;
            }
            set
            {
                if ((this._NodeText != value))
                {
                    this._NodeText = value;
                }
            }
        }
       
    }

    [global::System.Data.Linq.Mapping.DatabaseAttribute(Name = "TVSeries")]
    public class DataClasses1DataContext : System.Data.Linq.DataContext
    {
        private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

        public DataClasses1DataContext() :
                base(global::System.Configuration.ConfigurationManager.ConnectionStrings["TVSeriesConnectionString"].ConnectionString, mappingSource)
        {
        }

        public DataClasses1DataContext(string connection) :
                base(connection, mappingSource)
        {
        }

        public DataClasses1DataContext(System.Data.IDbConnection connection) :
                base(connection, mappingSource)
        {
        }

        public DataClasses1DataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
                base(connection, mappingSource)
        {
        }

        public DataClasses1DataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
                base(connection, mappingSource)
        {
        }

        public System.Data.Linq.Table<FoxTVSery> FoxTVSeries
        {
            get
            {
                return this.GetTable<FoxTVSery>();
            }
        }
    }
}
