using System;

namespace ObjectEditorUI{
    /// <summary>
    /// Derives from MarshalByRefObject so a client holds a proxy and every call runs in the
    /// server's process rather than on a local copy.
    /// </summary>
    public class RemoteHost : System.MarshalByRefObject{
    
	    // select object
	    // *out: object name
	    public string SelectObject(string str_aggregate)
	    {
	        // A selected object name; the stub maps a missing host to "0".
	        return "";
	    }
	    // *out: object names, divided by ','
	    public string GetObjectsNameInAggregate(string str_aggregate)
	    {
	        return "";
	    }
	    // *out: count
	    public int GetPropertyCount(string str_object, 
	    					string str_property)
	    {
	        return 0;
	    }
	    // *out: value of the property
	    public string GetProperty(string str_object, 
	    					string str_property)
	    {
	        return "";
	    }
	    // return 0: fail; return 1 succ
	    public int AddProperty(string str_object, 
	    					string str_property, 
	    					string strValue)
	    {
	        return 0;
	    }
	    
	    // return 0: fail; return 1 succ
	    public int ModProperty(string str_object, 
	    					string str_property, 
	    					string strValue)
	    {
	        return 0;
	    }
	    
	    // return 0: fail; return 1 succ
	    public int RemProperty(string str_object, 
	    					string str_property)
	    {
	        return 0;
	    }
	    
	    // *out: 0-- fail; 1-- succ,
	    public int ConfirmModify(string str_object)
	    {
	        return 0;
	    }
	    public bool SetNotifyMode(bool bNotify)
	    {
	        return false;
	    }
			
			// return: 0: succ, 1: fail
			public int EditComplex(string str_object, 
	    					string str_property)
			{
			    return 0;
			}
			
			// return object name divided by ','
			public string SearchObject(string str_aggregate, 
									 string str_condition, 
									 string str_value)
			{
					return "";
			}
			
			public string GetProjectPath()
			{
			    return "";
			}
			
			public string GetCurrentAggregate()
			{
			    return "";
			}
			
			public string GetCurrentNode()
			{
			    return "";
			}
			
    }
}
