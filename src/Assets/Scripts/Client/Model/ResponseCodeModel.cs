/*
 * Keeps login and registration result codes as string constants, so they are compared as text.
 * Being static readonly rather than const, their values are read at run time.
 */
using UnityEngine;

namespace GameServer.ShareModel
{
    public class ResponseCode
    {
        public static readonly string UserNameBindSuccess = "1101";             //用户名绑定，成功返回
        public static readonly string UserNameFormateInvalid = "1102";          //用户名格式不合法
        public static readonly string PasswordFormateInvalid = "1103";          //密码格式不合法
        public static readonly string UserNameHaveRegisted = "1104";            //用户名已经存在
        public static readonly string PasswordError = "1105";                   //密码错误
    }
}
