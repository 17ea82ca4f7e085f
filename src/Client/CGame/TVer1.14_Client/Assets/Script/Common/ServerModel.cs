/*
 * Plain data for one server entry: ids, a status compared against ServerStateType values, sort
 * order, name, and UDP and TCP endpoint strings.
 */
using UnityEngine;
public class ServerModel 
{
    public int ServerId { get; set; }
    public int GameId { get; set; }
    public int ServerStatus { get; set; }
    public int ServerOrder { get; set; }
    public string ServerName { get; set; }
    public string udp_server_ip { get; set; }
    public string udp_server_port { get; set; }
    public string tcp_server_ip { get; set; }
    public string tcp_server_port { get; set; }
}
