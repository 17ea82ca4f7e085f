using System;

namespace GameLib.GameService
{
    /// <summary>
    /// The command id of a service method (IServerService, IClientService) or of the client method that receives it.
    /// </summary>
    public class CommandIDAttribute : Attribute
    {
        public int CommandID;
        public Type[] Types;

        public CommandIDAttribute(int commandID)
        {
            CommandID = commandID;
        }

        public CommandIDAttribute(int commandID, Type[] types)
        {
            CommandID = commandID;
            Types = types;
        }
    }
}
