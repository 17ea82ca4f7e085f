/*
 * One trade listing per login_id: item id, name, type, count, int price, short gold type, title
 * and introduction text, a begin/end DateTime pair and a short state. The type is registered with
 * Serialization on first use.
 */
using System;
using GameLib.BetterSerialize;

namespace GameServer.Model
{
    public class Role_Trade
    {
        public Role_Trade() { }
        static Role_Trade()
        {
            Serialization.RegisterSerializeType<Role_Trade>();
        }
        
        public int trade_trade_id { get; set; }
        public long login_id { get; set; }
        public int trade_item_id { get; set; }
        public string trade_item_name { get; set; }
        public short trade_item_type { get; set; }
        public int trade_item_num { get; set; }
        /// <summary>
        /// An int; a total computed in int as price times trade_item_num can overflow past
        /// 2,147,483,647.
        /// </summary>
        public int trade_item_price { get; set; }
        public short trade_gold_type { get; set; }
        public string trade_title { get; set; }
        public string trade_introduction { get; set; }
        /// <summary>
        /// No code orders begin and end, and both read DateTime.MinValue until set.
        /// </summary>
        public DateTime trade_begin_time { get; set; }
        public DateTime trade_end_time { get; set; }
        public short trade_state { get; set; }
                           
    }
}
