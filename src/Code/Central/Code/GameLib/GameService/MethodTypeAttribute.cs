/*
 * Declares an attribute that tags a method with one MethodTypeEnum value, held in a public field
 * that its only constructor sets, together with that enum.
 */
using System;

namespace GameLib.GameService
{
    /// <summary>
    /// How a method is called; a label only, the client does not act on it.
    /// </summary>
    public class MethodTypeAttribute : Attribute
    {
        public MethodTypeEnum MethodType;

        public MethodTypeAttribute(MethodTypeEnum methodType)
        {
            MethodType = methodType;
        }
    }

    /// <summary>
    /// Values are implicit ints counting up from 0 in declared order, with Normal 0 and Callback 1,
    /// so inserting or moving a name renumbers every name after it.
    /// </summary>
    public enum MethodTypeEnum
    {
        Normal,
        Callback,
        Active,
        Alone,
        Asynchronism,
        AsynchronousMethod,
        Authorized,
        DATA_CORE_KIND_CHANGE,
        Data,
        Event,
        Initiative,
        Instance,
        Instantly,
        MultiReturn,
        Notification,
        Notify,
        OnService,
        Query,
        Queue,
        RESULT,
        Read,
        Receive,
        Report,
        Request,
        Respone,
        Response,
        Return,
        S2C,
        Service,
        Single,
        SingleReturn,
        Static,
        Switch,
        Sync,
        Update,
        VIP,
        View,
        WaitResult,
    }
}
