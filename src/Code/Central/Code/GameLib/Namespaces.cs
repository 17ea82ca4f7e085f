// Namespaces of GameLib that the scripts import without using a type from them.
namespace GameLib.Serialize { }
namespace GameLib.Net.DataHandler { }
namespace GameLib.Log { }
namespace GameLib.Command { }
namespace GameLib.Utils { }
namespace GameLib.TimeControl { }
namespace GameLib.Process { }
namespace GameLib.OS { }
namespace GameLib.Message { }
namespace GameLib.Message.ClientMessage { }
namespace GameLib.Mapper { }
namespace GameLib.GameModel { }
namespace GameLib.BetterSerialize.BringToClient { }
