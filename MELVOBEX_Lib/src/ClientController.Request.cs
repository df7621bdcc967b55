using System.IO;

namespace MELVOBEX
{
    public partial class ClientController
    {
        /// <summary>
        /// One session with the server at m_serverAddress: a ModelSet asks for the server's list
        /// and returns a new ModelSet read from the answer; a Command is sent by name and
        /// returned. Null when anything fails.
        /// </summary>
        private object CreateWebRequest(object request)
        {
            if (!m_requester.Connect(m_serverAddress))
            {
                return null;
            }
            try
            {
                if (request is ModelSet)
                {
                    MemoryStream stream = new MemoryStream();
                    ModelSet modelSet = new ModelSet();
                    return m_requester.Reload(stream) && modelSet.Deserialize(stream) ? modelSet : null;
                }
                Model.Val.Command cmd = request as Model.Val.Command;
                return cmd != null && m_requester.Send(cmd.Name) ? cmd : null;
            }
            finally
            {
                m_requester.CloseConnection();
            }
        }
    }
}
