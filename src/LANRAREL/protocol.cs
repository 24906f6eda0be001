/*
 * Defines the wire messages for item, shop, inventory and key exchanges, each a Command subclass
 * that carries plain public fields. Every class passes its type number to the base Command
 * constructor and repeats the same number in COMMAND_TYPE. marshal writes the fields to an
 * OctetsStream in a fixed order and returns that stream, and unmarshal reads them back in the same
 * order, so the two methods together define the byte layout. Clone returns a new instance: scalars
 * are copied by value, and Octets, vectors and nested records are copied through their own Clone.
 * Vector and nested-record fields are allocated in the constructor and filled in place by
 * unmarshal, while Octets fields are replaced by a newly read object.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
/** Protocol class.
*/
namespace LANRAREL
{
    /** A kind of item is activated, this command is sent from client to server
     */
    public class ItemActivate : Command
    {
        /// <summary>
        /// The type number that identifies this message. The constructor passes the literal 4001
        /// rather than this constant, so the two must be changed together or the message will carry
        /// a different number than the one it advertises.
        /// </summary>
        public const int COMMAND_TYPE = 4001;
        public byte oper;// Operation 0 Activate 1 Stun 2 Shut down
        public int pos; // item position in inventory
        public byte pocket_type; // area where item is located
        /// <summary>
        /// Starts with every field at zero, which means operation 0 on position 0 in pocket 0 if
        /// the caller sends it without setting fields.
        /// </summary>
        public ItemActivate() : base(4001)
        {
            oper = (byte)0;
            pos = 0;
            pocket_type = (byte)0;
        }

        /// <summary>
        /// The casts in the initializer change nothing because each field already has the target
        /// type. The copy is complete because all three fields are value types.
        /// </summary>
        public override object Clone()
        {
            return new ItemActivate {
                oper = (byte)oper, pos = (int)pos, pocket_type = (byte)pocket_type 
            };
        }

        /// <summary>
        /// Writes the wire layout: oper as one byte, pos as an int, then pocket_type as one byte.
        /// The overload is picked by the field's static type, so changing a field's type also
        /// changes its encoding. Returning the stream lets callers chain further writes.
        /// </summary>
        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(oper);
            os.marshal(pos);
            os.marshal(pocket_type);
            
            return os;
        }

        /// <summary>
        /// Must read in exactly the order marshal writes. Reading pos before oper, for example,
        /// would take the int's leading byte as oper and shift every later field.
        /// </summary>
        public override OctetsStream unmarshal( OctetsStream os)
        {
            oper = os.unmarshal_byte();
            pos = os.unmarshal_int();
            pocket_type = os.unmarshal_byte();
            
            return os;
        }
    }
    /** Response to ItemActivate command
     */
    public class ItemActivate_Re : Command
    {
        /// <summary>
        /// Response paired with ItemActivate. Like the other request and response pairs in this
        /// file, the response number is the request number plus one (4001 to 4002).
        /// </summary>
        public const int COMMAND_TYPE = 4002;
        public int retcode; 
        public byte oper;// Operation 0 Activate 1 Stun 2 Shut down
        public int pos; // item position in inventory
        public int item_locate;// this will be -1 if oper==2
        /// <summary>
        /// This list and inactive_pos report which inventory positions changed state as a result of
        /// the operation, so the client can update several slots from one reply.
        /// </summary>
        public LANRAREL.Common.RpcDataVector<ItemPosLoc> active_pos;//The position list of activated
        public LANRAREL.Common.RpcDataVector<ItemPosLoc> inactive_pos;//The position list of inactivated
        public byte pocket_type; // area where item is located
        public ItemActivate_Re() : base(4002)
        {
            retcode = 0;
            oper = (byte)0;
            pos = 0;
            item_locate = 0;
            // The lists must exist before unmarshal runs, because unmarshal reads into these
            // existing objects rather than assigning new ones. A null here would fail on the first
            // received reply.
            active_pos = new LANRAREL.Common.RpcDataVector<ItemPosLoc>();
            inactive_pos = new LANRAREL.Common.RpcDataVector<ItemPosLoc>();
            pocket_type = (byte)0;
        }

        public override object Clone()
        {
            // The two position lists are cloned, so the copy and the original do not share list
            // objects and editing one does not change the other.
            return new ItemActivate_Re {
                retcode = (int)retcode, oper = (byte)oper, pos = (int)pos, item_locate = (int)item_locate, active_pos = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.ItemPosLoc>)active_pos.Clone(), inactive_pos = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.ItemPosLoc>)inactive_pos.Clone(), pocket_type = (byte)pocket_type 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(oper);
            os.marshal(pos);
            os.marshal(item_locate);
            // Each list is written as a whole at this point in the sequence. Because a list has a
            // variable length, every field after it, here inactive_pos and pocket_type, lies at an
            // offset that depends on the list's contents.
            os.marshal(active_pos);
            os.marshal(inactive_pos);
            os.marshal(pocket_type);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            oper = os.unmarshal_byte();
            pos = os.unmarshal_int();
            item_locate = os.unmarshal_int();
            // Fills active_pos in place through the generic unmarshal, unlike the int and byte
            // fields, which are assigned from typed reads. Any code that holds a reference to this
            // list sees the new contents.
            os.unmarshal(active_pos);
            os.unmarshal(inactive_pos);
            pocket_type = os.unmarshal_byte();
            
            return os;
        }
    }
    /** Item recharge succeed notification.
     */
    public class ItemObstainNotify : Command
    {
        public  const int COMMAND_TYPE = 4006;
        public int id;//item type
        public int expire_date;// expiration date, valid only for EQ_ITEM and XP_ITEM, permanent if it is -1
        public int create_date;//item create date
        public int count; // item count
        public int slot_count; // item count
        public int pos;
        public int proctype; // obtain type
        public Octets content; // customize info
        public byte pocket_type; // area where item is located
        /// <summary>
        /// Eight scalar fields and one Octets payload, all zero or empty at first.
        /// </summary>
        public ItemObstainNotify() : base(4006)
        {
            id = 0;
            expire_date = 0;
            create_date = 0;
            count = 0;
            slot_count = 0;
            pos = 0;
            proctype = 0;
            // A placeholder so that Clone and marshal can run on a fresh instance. unmarshal does
            // not reuse this object; it assigns a newly read one.
            content = new Octets();
            pocket_type = (byte)0;
        }

        public override object Clone()
        {
            // content is cloned, so the copy gets its own byte buffer and later changes to either
            // payload stay separate.
            return new ItemObstainNotify {
                id = (int)id, expire_date = (int)expire_date, create_date = (int)create_date, count = (int)count, slot_count = (int)slot_count, pos = (int)pos, proctype = (int)proctype, content = (Octets)content.Clone(), pocket_type = (byte)pocket_type 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(id);
            os.marshal(expire_date);
            os.marshal(create_date);
            os.marshal(count);
            os.marshal(slot_count);
            os.marshal(pos);
            os.marshal(proctype);
            // The length-dependent payload sits before pocket_type, so pocket_type is the last
            // byte of this message's layout.
            os.marshal(content);
            os.marshal(pocket_type);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            id = os.unmarshal_int();
            expire_date = os.unmarshal_int();
            create_date = os.unmarshal_int();
            count = os.unmarshal_int();
            slot_count = os.unmarshal_int();
            pos = os.unmarshal_int();
            proctype = os.unmarshal_int();
            // Replaces the reference instead of filling the old object. A reference to the
            // previous content kept elsewhere still points to the old bytes.
            content = os.unmarshal_Octets();
            pocket_type = os.unmarshal_byte();
            
            return os;
        }
    }
    /** notification for a kind of item expires, just notification, client may clear icon for the item if they have one.
     */
    public class ItemExpireNotify : Command
    {
        public  const int COMMAND_TYPE = 4007;
        public int pos;
        public int id;// vanish item's ID
        public int item_locate;// this will always be -1
        /// <summary>
        /// Only active positions are reported on expiry. This message has no inactive_pos list,
        /// unlike ItemActivate_Re.
        /// </summary>
        public LANRAREL.Common.RpcDataVector<ItemPosLoc> active_pos;//they may be changed when a item expire
        public byte pocket_type; // area where item is located
        public ItemExpireNotify() : base(4007)
        {
            pos = 0;
            id = 0;
            item_locate = 0;
            // Allocated here because unmarshal fills this list in place.
            active_pos = new LANRAREL.Common.RpcDataVector<ItemPosLoc>();
            pocket_type = (byte)0;
        }

        public override object Clone()
        {
            return new ItemExpireNotify {
                pos = (int)pos, id = (int)id, item_locate = (int)item_locate, active_pos = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.ItemPosLoc>)active_pos.Clone(), pocket_type = (byte)pocket_type 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            // The layout is pos, id, item_locate, the list, then pocket_type. pos comes before id
            // here, while ItemUseNotify also puts pos first, so similar messages cannot share one
            // reader.
            os.marshal(pos);
            os.marshal(id);
            os.marshal(item_locate);
            os.marshal(active_pos);
            os.marshal(pocket_type);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            pos = os.unmarshal_int();
            id = os.unmarshal_int();
            item_locate = os.unmarshal_int();
            // In-place read into the list built by the constructor.
            os.unmarshal(active_pos);
            pocket_type = os.unmarshal_byte();
            
            return os;
        }
    }
    /** Use item
     */
    public class ItemUse : Command
    {
        /// <summary>
        /// Client request to use the item at pos. The reply is ItemUse_Re (4004), and ItemUseNotify
        /// (4005) carries the result notice.
        /// </summary>
        public  const int COMMAND_TYPE = 4003;
        public int pos;// The position of the item
        public int count; // This is the destroying item number
        /// <summary>
        /// Takes a fixed int slot in the layout between count and content even though nothing here
        /// reads it. Removing it would shift content and pocket_type for any peer that still
        /// expects it.
        /// </summary>
        public int reserved1;
        public Octets content;
        public byte pocket_type; // area where item is located
        public ItemUse() : base(4003)
        {
            pos = 0;
            // Unlike the other counts in this file, which start at 0, this defaults to 1, so a
            // request sent without setting count uses a single item.
            count = 1;
            reserved1 = 0;
            content = new Octets();
            pocket_type = (byte)0;
        }

        public override object Clone()
        {
            return new ItemUse {
                pos = (int)pos, count = (int)count, reserved1 = (int)reserved1, content = (Octets)content.Clone(), pocket_type = (byte)pocket_type 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(pos);
            os.marshal(count);
            os.marshal(reserved1);
            // A variable-length opaque payload. Its contents are not interpreted here; it is
            // written with its own framing before the trailing pocket_type.
            os.marshal(content);
            os.marshal(pocket_type);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            pos = os.unmarshal_int();
            count = os.unmarshal_int();
            reserved1 = os.unmarshal_int();
            // Assigns a fresh Octets from the stream, so the default created in the constructor is
            // discarded.
            content = os.unmarshal_Octets();
            pocket_type = os.unmarshal_byte();
            
            return os;
        }
    }
    /** Notify client an item is used
     */
    public class ItemUseNotify : Command
    {
        /// <summary>
        /// Server notice of an item use. It carries id and count in addition to the position, so
        /// the client can update its display without looking up the slot.
        /// </summary>
        public  const int COMMAND_TYPE = 4005;
        public int pos;// The position of the item
        public int id;// Item ID
        public int count; // This is the destroying item number
        public byte pocket_type; // area where item is located
        public ItemUseNotify() : base(4005)
        {
            pos = 0;
            id = 0;
            count = 0;
            pocket_type = (byte)0;
        }

        public override object Clone()
        {
            // All four fields are value types, so this initializer makes a full copy.
            return new ItemUseNotify {
                pos = (int)pos, id = (int)id, count = (int)count, pocket_type = (byte)pocket_type 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(pos);
            os.marshal(id);
            os.marshal(count);
            os.marshal(pocket_type);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            pos = os.unmarshal_int();
            id = os.unmarshal_int();
            count = os.unmarshal_int();
            pocket_type = os.unmarshal_byte();
            
            return os;
        }
    }
    /** Response to ItemUse command
     */
    public class ItemUse_Re : Command
    {
        /// <summary>
        /// Reply to ItemUse. It echoes pos and pocket_type, so the client can match the result to
        /// the slot it asked about.
        /// </summary>
        public const int COMMAND_TYPE = 4004;
        public int retcode; 
        public int pos;// The position of the item
        public byte pocket_type; // area where item is located
        public ItemUse_Re() : base(4004)
        {
            retcode = 0;
            pos = 0;
            pocket_type = (byte)0;
        }

        public override object Clone()
        {
            return new ItemUse_Re {
                retcode = (int)retcode, pos = (int)pos, pocket_type = (byte)pocket_type 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(pos);
            os.marshal(pocket_type);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            // retcode comes first in this reply, as it does in every _Re message here, so it can
            // be read before the rest of the payload.
            retcode = os.unmarshal_int();
            pos = os.unmarshal_int();
            pocket_type = os.unmarshal_byte();
            
            return os;
        }
    }
    /// <summary>
    /// Server notice with an id, a gift_type and a list of GPair entries. The layout is two ints
    /// followed by the list.
    /// </summary>
    public class ItemGiftBagOpenNotify : Command
    {
        public  const int COMMAND_TYPE = 4011;
        public int id;
        public int gift_type;
        public LANRAREL.Common.RpcDataVector<GPair> obtain_items;
        public ItemGiftBagOpenNotify() : base(4011)
        {
            id = 0;
            gift_type = 0;
            // Created here because unmarshal fills this list in place.
            obtain_items = new LANRAREL.Common.RpcDataVector<GPair>();
        }

        public override object Clone()
        {
            // The obtained-items list is cloned, so the copy's list is separate from the
            // original's.
            return new ItemGiftBagOpenNotify {
                id = (int)id, gift_type = (int)gift_type, obtain_items = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.GPair>)obtain_items.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(id);
            os.marshal(gift_type);
            // The list is written last, so its variable length does not move any other field in
            // this message.
            os.marshal(obtain_items);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            id = os.unmarshal_int();
            gift_type = os.unmarshal_int();
            os.unmarshal(obtain_items);
            
            return os;
        }
    }
    /// <summary>
    /// Same shape as ItemGiftBagOpenNotify, but the second int is named slot and the type number is
    /// 4012.
    /// </summary>
    public class ItemLotteryOpenNotify : Command
    {
        public  const int COMMAND_TYPE = 4012;
        public int id;
        public int slot;
        public LANRAREL.Common.RpcDataVector<GPair> obtain_items;
        public ItemLotteryOpenNotify() : base(4012)
        {
            id = 0;
            slot = 0;
            obtain_items = new LANRAREL.Common.RpcDataVector<GPair>();
        }

        public override object Clone()
        {
            // The list is deep-copied through its Clone; id and slot are copied by value.
            return new ItemLotteryOpenNotify {
                id = (int)id, slot = (int)slot, obtain_items = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.GPair>)obtain_items.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(id);
            os.marshal(slot);
            os.marshal(obtain_items);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            id = os.unmarshal_int();
            slot = os.unmarshal_int();
            // Fills obtain_items in place; the constructor's allocation must exist first.
            os.unmarshal(obtain_items);
            
            return os;
        }
    }
    /** Recharge(Re-activate) on a stun item
     */
    public class ItemRecharge : Command
    {
        public  const int COMMAND_TYPE = 4013;
        public int pos;// item in this pos has been verified with key in the same key group
        public int index;// Id of key
        /// <summary>
        /// slot is signed while currency_type is unsigned. The sbyte and byte overloads of marshal
        /// and unmarshal are chosen from these declared types, so both ends must keep the same
        /// signedness for each field.
        /// </summary>
        public sbyte slot;// currency slot index
        public byte currency_type; // currency type
        public ItemRecharge() : base(4013)
        {
            pos = 0;
            index = 0;
            slot = (sbyte)0;
            currency_type = (byte)0;
        }

        public override object Clone()
        {
            return new ItemRecharge {
                pos = (int)pos, index = (int)index, slot = (sbyte)slot, currency_type = (byte)currency_type 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(pos);
            os.marshal(index);
            // The sbyte overload is used for slot, and the byte overload on the next line is used
            // for currency_type.
            os.marshal(slot);
            os.marshal(currency_type);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            pos = os.unmarshal_int();
            index = os.unmarshal_int();
            // Reads a signed byte to match the write in marshal. Using unmarshal_byte here would
            // not match the sbyte type of the field.
            slot = os.unmarshal_sbyte();
            currency_type = os.unmarshal_byte();
            
            return os;
        }
    }
    /** Response to ItemRecharge Command
     */
    public class ItemRecharge_Re : Command
    {
        /// <summary>
        /// Reply to ItemRecharge (4013). It reports the position and the new expire_date.
        /// </summary>
        public  const int COMMAND_TYPE = 4014;
        public int retcode; 
        public int pos;
        public int expire_date;
        public sbyte is_trial;// 标志是否是在试用期期间续期
        public ItemRecharge_Re() : base(4014)
        {
            retcode = 0;
            pos = 0;
            expire_date = 0;
            is_trial = (sbyte)0;
        }

        public override object Clone()
        {
            return new ItemRecharge_Re {
                retcode = (int)retcode, pos = (int)pos, expire_date = (int)expire_date, is_trial = (sbyte)is_trial 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(pos);
            os.marshal(expire_date);
            // is_trial is written as a signed byte at the end of the layout, after three ints.
            os.marshal(is_trial);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            pos = os.unmarshal_int();
            expire_date = os.unmarshal_int();
            is_trial = os.unmarshal_sbyte();
            
            return os;
        }
    }
    /** Sell a item to game shop
     */
    public class ItemSell : Command
    {
        /// <summary>
        /// The smallest request here: one int position. The reply, ItemSell_Re, reports the item id
        /// and what was paid.
        /// </summary>
        public  const int COMMAND_TYPE = 4015;
        public int pos;
        public ItemSell() : base(4015)
        {
            pos = 0;
        }

        public override object Clone()
        {
            return new ItemSell {
                pos = (int)pos 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(pos);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            pos = os.unmarshal_int();
            
            return os;
        }
    }
    /** Response to ItemSell command
     */
    public class ItemSell_Re : Command
    {
        public  const int COMMAND_TYPE = 4016;
        public int retcode;
        public int id;// Item ID
        /// <summary>
        /// Declared as sbyte here while ItemShopping declares its currency_type as byte. Each field
        /// is encoded with the overload that matches its own declaration, so the two must not be
        /// copied from one message into the other without checking the type.
        /// </summary>
        public sbyte currency_type;
        public int currency;
        public ItemSell_Re() : base(4016)
        {
            retcode = 0;
            id = 0;
            currency_type = (sbyte)0;
            currency = 0;
        }

        public override object Clone()
        {
            return new ItemSell_Re {
                retcode = (int)retcode, id = (int)id, currency_type = (sbyte)currency_type, currency = (int)currency 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(id);
            os.marshal(currency_type);
            // Layout: int retcode, int id, signed byte currency_type, int currency.
            os.marshal(currency);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            id = os.unmarshal_int();
            currency_type = os.unmarshal_sbyte();
            currency = os.unmarshal_int();
            
            return os;
        }
    }
    /** Send a item to other role
     */
    public class ItemSend : Command
    {
        public  const int COMMAND_TYPE = 4017;
        public Octets receiver_name;// Receiver
        public int item_pos;
        /// <summary>
        /// Unsigned, and written and read with the uint overloads. Changing it to int would change
        /// which overloads are called on both ends.
        /// </summary>
        public uint count; // item count
        public Octets content;
        public ItemSend() : base(4017)
        {
            receiver_name = new Octets();
            item_pos = 0;
            count = (uint)0;
            content = new Octets();
        }

        public override object Clone()
        {
            // Both Octets fields are cloned, so the copy does not share name or payload bytes with
            // the original.
            return new ItemSend {
                receiver_name = (Octets)receiver_name.Clone(), item_pos = (int)item_pos, count = (uint)count, content = (Octets)content.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            // The receiver's name goes first as a length-framed Octets, so item_pos and the fields
            // after it start at an offset that depends on the name's length.
            os.marshal(receiver_name);
            os.marshal(item_pos);
            os.marshal(count);
            os.marshal(content);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            receiver_name = os.unmarshal_Octets();
            item_pos = os.unmarshal_int();
            count = os.unmarshal_uint();
            content = os.unmarshal_Octets();
            
            return os;
        }
    }
    /** Response to ItemSend command
     */
    public class ItemSend_Re : Command
    {
        /// <summary>
        /// Reply to ItemSend. It echoes receiver_name next to retcode.
        /// </summary>
        public  const int COMMAND_TYPE = 4018;
        public int retcode;
        public Octets receiver_name;//Receiver name
        public ItemSend_Re() : base(4018)
        {
            retcode = 0;
            receiver_name = new Octets();
        }

        public override object Clone()
        {
            return new ItemSend_Re {
                retcode = (int)retcode, receiver_name = (Octets)receiver_name.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(receiver_name);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            receiver_name = os.unmarshal_Octets();
            
            return os;
        }
    }
    /** Item shopping from game shop
     */
    public class ItemShopping : Command
    {
        public  const int COMMAND_TYPE = 4009;
        /// <summary>
        /// A nested record marshalled as one unit. It is allocated in the constructor because
        /// unmarshal reads into this existing object.
        /// </summary>
        public ShoppingDetail detail;
        public byte currency_type; // currency to pay
        public ItemShopping() : base(4009)
        {
            detail = new ShoppingDetail();
            currency_type = (byte)0;
        }

        public override object Clone()
        {
            return new ItemShopping {
                detail = (ShoppingDetail)detail.Clone(), currency_type = (byte)currency_type 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            // The whole ShoppingDetail is written before currency_type, so currency_type comes
            // after the nested record's own bytes.
            os.marshal(detail);
            os.marshal(currency_type);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            // Fills the existing detail in place and then reads the trailing byte.
            os.unmarshal(detail);
            currency_type = os.unmarshal_byte();
            
            return os;
        }
    }
    /** Response of ItemShopping.
     */
    public class ItemShopping_Re : Command
    {
        public  const int COMMAND_TYPE = 4010;
        public int retcode;
        public int gshop_idx; // purchased item index in the gshop
        /// <summary>
        /// Signed byte flag written last in this reply.
        /// </summary>
        public sbyte is_trial;// 标识是否试用道具
        public ItemShopping_Re() : base(4010)
        {
            retcode = 0;
            gshop_idx = 0;
            is_trial = (sbyte)0;
        }

        public override object Clone()
        {
            return new ItemShopping_Re {
                retcode = (int)retcode, gshop_idx = (int)gshop_idx, is_trial = (sbyte)is_trial 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(gshop_idx);
            os.marshal(is_trial);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            gshop_idx = os.unmarshal_int();
            is_trial = os.unmarshal_sbyte();
            
            return os;
        }
    }
    /** Mall shopping for sending
     */
    public class ItemShoppingSend : Command
    {
        public  const int COMMAND_TYPE = 4019;
        public Octets receiver_name;// Receiver
        /// <summary>
        /// A list of purchase entries, so one request can buy several entries for the same receiver
        /// and content.
        /// </summary>
        public LANRAREL.Common.RpcDataVector<ShoppingDetail> details;
        public Octets content;
        public ItemShoppingSend() : base(4019)
        {
            receiver_name = new Octets();
            details = new LANRAREL.Common.RpcDataVector<ShoppingDetail>();
            content = new Octets();
        }

        public override object Clone()
        {
            return new ItemShoppingSend {
                receiver_name = (Octets)receiver_name.Clone(), details = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.ShoppingDetail>)details.Clone(), content = (Octets)content.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(receiver_name);
            os.marshal(details);
            os.marshal(content);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            receiver_name = os.unmarshal_Octets();
            // details is filled in place between two Octets assignments. Changing this order would
            // break the layout shared with marshal.
            os.unmarshal(details);
            content = os.unmarshal_Octets();
            
            return os;
        }
    }
    /** Response to Mall shopping for sending
     */
    public class ItemShoppingSend_Re : Command
    {
        /// <summary>
        /// Reply to ItemShoppingSend, with the same two-field shape as ItemSend_Re but type number
        /// 4020.
        /// </summary>
        public  const int COMMAND_TYPE = 4020;
        public int retcode;
        public Octets receiver_name;
        public ItemShoppingSend_Re() : base(4020)
        {
            retcode = 0;
            receiver_name = new Octets();
        }

        public override object Clone()
        {
            return new ItemShoppingSend_Re {
                retcode = (int)retcode, receiver_name = (Octets)receiver_name.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(receiver_name);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            receiver_name = os.unmarshal_Octets();
            
            return os;
        }
    }
    /** Use several magic spells to combine an item(which def::name = magic_ess) and put it to player's pocket(not equipments or tasks)
     */
    public class ItemCombine : Command
    {
        public  const int COMMAND_TYPE = 4029;
        /// <summary>
        /// The only payload of this request. Its meaning is resolved by whoever handles 4029.
        /// </summary>
        public int combineid;
        public ItemCombine() : base(4029)
        {
            combineid = 0;
        }

        public override object Clone()
        {
            return new ItemCombine {
                combineid = (int)combineid 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(combineid);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            combineid = os.unmarshal_int();
            
            return os;
        }
    }
    /** Response to itemcombine command.
     */
    public class ItemCombine_Re : Command
    {
        public  const int COMMAND_TYPE = 4030;
        public int retcode;
        public int combineid;
        /// <summary>
        /// money and bindcash are plain ints reported next to the combine result.
        /// </summary>
        public int money;
        public int bindcash;
        /// <summary>
        /// Sent in every reply, whatever retcode holds, so readers must check retcode before they
        /// use this value.
        /// </summary>
        public int obtain_itemid; // valid only when it was succeed
        public ItemCombine_Re() : base(4030)
        {
            retcode = 0;
            combineid = 0;
            money = 0;
            bindcash = 0;
            obtain_itemid = 0;
        }

        public override object Clone()
        {
            return new ItemCombine_Re {
                retcode = (int)retcode, combineid = (int)combineid, money = (int)money, bindcash = (int)bindcash, obtain_itemid = (int)obtain_itemid 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(combineid);
            os.marshal(money);
            os.marshal(bindcash);
            os.marshal(obtain_itemid);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            combineid = os.unmarshal_int();
            money = os.unmarshal_int();
            bindcash = os.unmarshal_int();
            obtain_itemid = os.unmarshal_int();
            
            return os;
        }
    }
    /** multi itemsell command
     */
    public class ItemMultiSell : Command
    {
        public  const int COMMAND_TYPE = 4031;
        /// <summary>
        /// One list of GPair entries. Its Clone and in-place unmarshal follow the same rules as the
        /// other vector fields.
        /// </summary>
        public LANRAREL.Common.RpcDataVector<GPair> itemlist;
        public ItemMultiSell() : base(4031)
        {
            itemlist = new LANRAREL.Common.RpcDataVector<GPair>();
        }

        public override object Clone()
        {
            return new ItemMultiSell {
                itemlist = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.GPair>)itemlist.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(itemlist);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            os.unmarshal(itemlist);
            
            return os;
        }
    }
    /** response of itemmultisell command.
     */
    public class ItemMultiSell_Re : Command
    {
        public  const int COMMAND_TYPE = 4032;
        public int retcode;
        public LANRAREL.Common.RpcDataVector<GPair> currencylist;
        /// <summary>
        /// A second GPair list, written after currencylist. Because both lists have variable
        /// length, the reader must process currencylist fully before it reaches this one.
        /// </summary>
        public LANRAREL.Common.RpcDataVector<GPair> itemsell_fails;
        public ItemMultiSell_Re() : base(4032)
        {
            retcode = 0;
            currencylist = new LANRAREL.Common.RpcDataVector<GPair>();
            itemsell_fails = new LANRAREL.Common.RpcDataVector<GPair>();
        }

        public override object Clone()
        {
            return new ItemMultiSell_Re {
                retcode = (int)retcode, currencylist = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.GPair>)currencylist.Clone(), itemsell_fails = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.GPair>)itemsell_fails.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(currencylist);
            os.marshal(itemsell_fails);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            os.unmarshal(currencylist);
            os.unmarshal(itemsell_fails);
            
            return os;
        }
    }
    /**
     *  Operate designs in inventory
     */
    public class InventoryDesignSave : Command
    {
        public  const int COMMAND_TYPE = 4065;
        /// <summary>
        /// A request to save a design. Sending 0 asks for a new design; the reply's id gives the
        /// result.
        /// </summary>
        public int id;// 0 for new design
        /// <summary>
        /// IntVector is cloned in Clone and filled in place in unmarshal, so it must be non-null,
        /// as the constructor ensures.
        /// </summary>
        public IntVector detail;
        public InventoryDesignSave() : base(4065)
        {
            id = 0;
            detail = new IntVector();
        }

        public override object Clone()
        {
            return new InventoryDesignSave {
                id = (int)id, detail = (IntVector)detail.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(id);
            os.marshal(detail);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            id = os.unmarshal_int();
            os.unmarshal(detail);
            
            return os;
        }
    }
    /**
     * Response InventoryDesignSave.
     */
    public class InventoryDesignSave_Re : Command
    {
        public  const int COMMAND_TYPE = 4066;
        public int retcode; 
        /// <summary>
        /// Zero means the save failed. Callers should check this as well as retcode before they
        /// store the id.
        /// </summary>
        public int id;// assigned id 0 for error
        public IntVector detail;
        public InventoryDesignSave_Re() : base(4066)
        {
            retcode = 0;
            id = 0;
            detail = new IntVector();
        }

        public override object Clone()
        {
            return new InventoryDesignSave_Re {
                retcode = (int)retcode, id = (int)id, detail = (IntVector)detail.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(id);
            // The saved detail is echoed after id, so the client can replace its local copy with
            // the server's version.
            os.marshal(detail);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            id = os.unmarshal_int();
            os.unmarshal(detail);
            
            return os;
        }
    }
    /**
     *  inventory enlarge command
     */
    public class InventoryEnlarge : Command
    {
        public  const int COMMAND_TYPE = 4063;
        /// <summary>
        /// The capacity being asked for. The reply carries back the capacity that results.
        /// </summary>
        public int new_capacity;
        public InventoryEnlarge() : base(4063)
        {
            new_capacity = 0;
        }

        public override object Clone()
        {
            return new InventoryEnlarge {
                new_capacity = (int)new_capacity 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(new_capacity);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            new_capacity = os.unmarshal_int();
            
            return os;
        }
    }
    /**
     * Response InventoryEnlarge.
     */
    public class InventoryEnlarge_Re : Command
    {
        public  const int COMMAND_TYPE = 4064;
        public int retcode; 
        public int new_capacity;
        public InventoryEnlarge_Re() : base(4064)
        {
            retcode = 0;
            new_capacity = 0;
        }

        public override object Clone()
        {
            return new InventoryEnlarge_Re {
                retcode = (int)retcode, new_capacity = (int)new_capacity 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            // Written after retcode, so a client reads the status first and then the capacity that
            // goes with it.
            os.marshal(new_capacity);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            new_capacity = os.unmarshal_int();
            
            return os;
        }
    }
    /**
     *  deactive pos notify.
     */
    public class InventoryDesignActive_Re : Command
    {
        /// <summary>
        /// A reply with two position lists, like ItemActivate_Re, so a change of design can move
        /// several slots between active and inactive at once.
        /// </summary>
        public  const int COMMAND_TYPE = 4068;
        public int retcode; 
        public int id;
        public LANRAREL.Common.RpcDataVector<ItemPosLoc> active_pos;
        public LANRAREL.Common.RpcDataVector<ItemPosLoc> inactive_pos;
        public InventoryDesignActive_Re() : base(4068)
        {
            retcode = 0;
            id = 0;
            active_pos = new LANRAREL.Common.RpcDataVector<ItemPosLoc>();
            inactive_pos = new LANRAREL.Common.RpcDataVector<ItemPosLoc>();
        }

        public override object Clone()
        {
            return new InventoryDesignActive_Re {
                retcode = (int)retcode, id = (int)id, active_pos = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.ItemPosLoc>)active_pos.Clone(), inactive_pos = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.ItemPosLoc>)inactive_pos.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(id);
            // The two lists are written back to back after two ints. Their order here must match
            // the order in unmarshal.
            os.marshal(active_pos);
            os.marshal(inactive_pos);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            id = os.unmarshal_int();
            os.unmarshal(active_pos);
            os.unmarshal(inactive_pos);
            
            return os;
        }
    }
    /**
     * Get inventory and capacity size.
     */
    public class InventoryGet : Command
    {
        public  const int COMMAND_TYPE = 4061;
        /// <summary>
        /// A placeholder int that keeps this request's layout at four bytes. Nothing in this file
        /// reads it.
        /// </summary>
        public int reserved1; // 兼容stif
        public InventoryGet() : base(4061)
        {
            reserved1 = 0;
        }

        public override object Clone()
        {
            return new InventoryGet {
                reserved1 = (int)reserved1 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            // Writes only the placeholder; the request has no other fields.
            os.marshal(reserved1);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            reserved1 = os.unmarshal_int();
            
            return os;
        }
    }
    /** Response of InventoryGet
     */
    public class InventoryGet_Re : Command
    {
        public  const int COMMAND_TYPE = 4062;
        public int retcode;
        /// <summary>
        /// The full inventory listing, filled in place when the reply is unmarshalled.
        /// </summary>
        public LANRAREL.Common.RpcDataVector<GInventory> items;
        public int capacity;
        public InventoryGet_Re() : base(4062)
        {
            retcode = 0;
            items = new LANRAREL.Common.RpcDataVector<GInventory>();
            capacity = 0;
        }

        public override object Clone()
        {
            return new InventoryGet_Re {
                retcode = (int)retcode, items = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.GInventory>)items.Clone(), capacity = (int)capacity 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(items);
            // capacity follows the variable-length item list, so it can only be read after every
            // list entry has been consumed.
            os.marshal(capacity);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            retcode = os.unmarshal_int();
            os.unmarshal(items);
            capacity = os.unmarshal_int();
            
            return os;
        }
    }
    /** The player key exchanging command.be sent to client when client links the gameserver,
     the UsePlayer key and send a keyverify command. Game Server only accept the command
     from the linking request client and will drop connection for any other request.
     */
    public class KeyRhythm : Command
    {
        /// <summary>
        /// A type number outside the 4000s range used by the item and inventory messages above.
        /// </summary>
        public  const int COMMAND_TYPE = 1061;
        /// <summary>
        /// A byte list, cloned in Clone and filled in place by unmarshal, so it has to be allocated
        /// by the constructor.
        /// </summary>
        public LANRAREL.Common.ByteVector keygroup; // the key is sort by all keys int the group
        public KeyRhythm() : base(1061)
        {
            keygroup = new LANRAREL.Common.ByteVector();
        }

        public override object Clone()
        {
            return new KeyRhythm {
                keygroup = (LANRAREL.Common.ByteVector)keygroup.Clone() 
            };
        }

        public override OctetsStream marshal( OctetsStream os)
        {
            // The whole message is this one byte list, written with its own framing.
            os.marshal(keygroup);
            
            return os;
        }

        public override OctetsStream unmarshal( OctetsStream os)
        {
            os.unmarshal(keygroup);
            
            return os;
        }
    }
}
