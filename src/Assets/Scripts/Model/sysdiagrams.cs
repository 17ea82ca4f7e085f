/*
 * Holds a name, principal ID, diagram ID, version and a raw definition byte array. The static
 * constructor registers the type with GameLib serialization on first use.
 */
namespace GameServer.Model
{
    public class sysdiagrams
    {
        static sysdiagrams()
        {
            GameLib.BetterSerialize.Serialization.RegisterSerializeType<sysdiagrams>();
        }

        public string name { get; set; }
        public int principal_id { get; set; }
        public int diagram_id { get; set; }
        public int version { get; set; }
        public byte[] definition { get; set; }
    }
}
