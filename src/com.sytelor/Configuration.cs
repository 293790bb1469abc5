/*
 * Prompt texts keyed by PromptID. The dictionary maps each of the eight IDs to its text, so code
 * shows a prompt by looking up its ID.
 */
using System.Collections.Generic;

namespace com.sytelor
{
    public enum PromptID
    {
        LoginInfoMissing,
        FailureLogin,
        EmptyPhone,
        InvalidPhoneFormat,
        SuccessApply,
        /// <summary>
        /// Its text ends at "the password is", so the password has to follow it.
        /// </summary>
        ReminderApplyAcount,
        UseHappy,
        LoginImmediatele,
    }

    public static class Configuration
    {
        public static readonly Dictionary<PromptID, string> Prompts = new Dictionary<PromptID, string>
        {
            { PromptID.LoginInfoMissing, "请输入账号和密码" },
            { PromptID.FailureLogin, "登录失败，请检查网络后重试" },
            { PromptID.EmptyPhone, "请输入手机号" },
            { PromptID.InvalidPhoneFormat, "手机号格式不正确" },
            { PromptID.SuccessApply, "申请成功" },
            { PromptID.ReminderApplyAcount, "您的账号是手机号，密码是" },
            { PromptID.UseHappy, "祝您使用愉快！" },
            { PromptID.LoginImmediatele, "立即登录" },
        };
    }
}
