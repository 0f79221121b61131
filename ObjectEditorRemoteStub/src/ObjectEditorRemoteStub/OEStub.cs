/*
 * Wraps a .NET Remoting proxy to an ObjectEditorUI.RemoteHost object at a given URI and forwards
 * every editor call to it. Init must run first to fill the shared proxy field. Until it succeeds,
 * each method skips the remote call and returns a fixed fallback. For the int methods except
 * EditComplex, that fallback is 0, which the host's own comments call failure.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;

namespace ObjectEditorRemoteStub{
    public class OEStub{
        /// <summary>
        /// Stays null until Init succeeds; every forwarding method checks it before calling.
        /// </summary>
        private ObjectEditorUI.RemoteHost m_iRemoteHost;
        public OEStub(){

        }
        /// <summary>
        /// Returns false and puts the exception message in error if getting or casting the proxy
        /// throws; error is left unchanged on success.
        /// </summary>
        public bool Init(string strUri, ref string error){
						bool bSuccess = true;
						try{
							// If this line throws, the field keeps its previous value, which is
							// null unless an earlier Init succeeded.
							m_iRemoteHost = (ObjectEditorUI.RemoteHost)System.Activator.GetObject(typeof(ObjectEditorUI.RemoteHost), strUri);
						}
						catch (System.Exception e)
						{
							error = e.Message;
							bSuccess = false;
						}
						return bSuccess;
        }
        // return node name selected
        public string SelectObject(string str_aggregate){
        	// Without a host this returns the literal "0", not an empty string.
        	if(m_iRemoteHost != null)
						return m_iRemoteHost.SelectObject(str_aggregate);
					return "0";
        }
        // return aggregate name of all objects, divided by ','
        public string GetObjectsNameInAggregate(string str_aggregate){
        	// The fallback "" reads as an empty comma-separated list of names.
        	if(m_iRemoteHost != null)
						return m_iRemoteHost.GetObjectsNameInAggregate(str_aggregate);
					return "";
				}
        // get property count
        public int GetPropertyCount(string str_object, string str_property){
        	if(m_iRemoteHost != null)
						return m_iRemoteHost.GetPropertyCount(str_object, str_property);
					return 0;
				}
        // get property of object
        public string GetProperty(string str_object, string str_property){
        	if(m_iRemoteHost != null)
						return m_iRemoteHost.GetProperty(str_object, str_property);
					return "";
				}
        // add new property
        public int AddProperty(string str_object, string str_property, string strValue){
        	if(m_iRemoteHost != null)
						return m_iRemoteHost.AddProperty(str_object, str_property, strValue);
					return 0;
				}
        // modify property
        public int ModProperty(string str_object, string str_property, string strValue){
        	if(m_iRemoteHost != null)
						return m_iRemoteHost.ModProperty(str_object, str_property, strValue);
					return 0;
				}
        // remove property
        public int RemProperty(string str_object, string str_property){
        	if(m_iRemoteHost != null)
						return m_iRemoteHost.RemProperty(str_object, str_property);
					return 0;
				}
        // confirm modify
        public int ConfirmModify(string str_object){
        	if(m_iRemoteHost != null)
						return m_iRemoteHost.ConfirmModify(str_object);
					return 0;
				}
				/// <summary>
				/// Without a host this reports false, whatever bNotify was.
				/// </summary>
				public bool SetNotifyMode(bool bNotify){
				  	if(m_iRemoteHost != null)
						{
							return m_iRemoteHost.SetNotifyMode(bNotify);
						}
						return false;
				}
				// edit complex property
				public int EditComplex(string str_object, string str_property)
				{
				  	if(m_iRemoteHost != null)
						return m_iRemoteHost.EditComplex(str_object, str_property);
					// The no-host fallback is the host's failure code 1.
					return 1;
				}
				
				/// <summary>
				/// Passes the aggregate, condition and value through unchanged; without a host ""
				/// stands for no matches.
				/// </summary>
				public string SearchObject(string str_aggregate, string str_condition, string str_value)
				{
				  	if(m_iRemoteHost != null)
						return m_iRemoteHost.SearchObject(str_aggregate, 
						                       str_condition, str_value);
					return "";
				}
				
				public string GetProjectPath()
				{
				  	if(m_iRemoteHost != null)
						return m_iRemoteHost.GetProjectPath();
					return "";
				}
				
				public string GetCurrentAggregate()
				{
				  	if(m_iRemoteHost != null)
						return m_iRemoteHost.GetCurrentAggregate();
					return "";
				}
				/// <summary>
				/// Like GetProjectPath and GetCurrentAggregate, this takes no arguments and falls
				/// back to "".
				/// </summary>
				public string GetCurrentNode()
				{
				  	if(m_iRemoteHost != null)
						return m_iRemoteHost.GetCurrentNode();
					return "";
				}
    }
}
