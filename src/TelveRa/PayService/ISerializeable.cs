/*
 * Reports whether an object is serialized and exposes its bytes, which can be replaced.
 */
namespace PayService {
    public interface ISerializeable {
        bool IsSerialized { get; }
        byte[] InstanceBytes { get; set; }
    }
}
