/*
 * Hands the interpreter's AppDomain to each listed binding class in turn, so that script calls
 * into those CLR types, from JsonFx and Mars.Core to Unity's Time and Touch, go through the
 * binding code.
 */
namespace ILRuntime.Runtime.Generated
{
    /// <summary>
    /// A binding class takes effect only through its Register call, so a new binding class also
    /// needs a line in Initialize.
    /// </summary>
    class CLRBindings
    {
        // 注册所有绑定类的重定向和字段访问
        public static void Initialize(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            JsonFx_Json_JsonSerializationException_Binding.Register(app);
            LongPressEventTrigger_Binding.Register(app);
            Mars_Core_BytesUtil_Binding.Register(app);
            Mars_Core_DateMgr_Binding.Register(app);
            SocialUtility_Binding.Register(app);
            SpriteMgr_Binding.Register(app);
            StringUtil_Binding.Register(app);
            // The System_Action_1 entries bind Action<T> delegates for each element type named,
            // from Boolean to Single.
            System_Action_1_Boolean_Binding.Register(app);
            System_Action_1_Byte_Array_Binding.Register(app);
            System_Action_1_Dbase_Array_Binding.Register(app);
            System_Action_1_Dbase_Binding.Register(app);
            System_Action_1_ILTypeInstance_Binding.Register(app);
            System_Action_1_Int32_Binding.Register(app);
            System_Action_1_Int64_Binding.Register(app);
            System_Action_1_Object_Binding.Register(app);
            System_Action_1_Single_Binding.Register(app);
            UCSUtil_Binding.Register(app);
            UIButton_Binding.Register(app);
            UIPage_Binding.Register(app);
            UIPages_Binding.Register(app);
            UIText_Binding.Register(app);
            UnityBehaviour_Binding.Register(app);
            UnityEngine_AnimationClip_Binding.Register(app);
            UnityEngine_Texture2D_Binding.Register(app);
            UnityEngine_Time_Binding.Register(app);
            UnityEngine_Touch_Binding.Register(app);
        }
    }
}
