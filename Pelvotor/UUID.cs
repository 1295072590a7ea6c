/*
 * Holds GUID strings in hyphenated form without braces, declared const so each value is compiled
 * into the code that uses it. Member-name prefixes sort them into three groups: the integrated
 * API, the Timeliner library with its three P6 plugin variants, and two Switchback ids.
 */
namespace Autodesk.Pelvotor
{
    internal class UUID
    {
        public const string ApiComIntegLib = "b73e32ca-a759-5a14-b949-6d716d0a166f";
        public const string ApiComIntegState = "712e30db-6613-5756-9636-5645f4d9117f";
        public const string ApiComIntegScriptp = "ab9755d4-5e8f-5961-a70b-054e7466ce16";
        public const string ApiComIntegControlMdi = "6d7c1fb3-2f5f-5eb7-a1d4-ad1679f53a74";
        public const string ApiComIntegControlSdi = "04b8e3ca-e17a-591b-9c9a-23d3e384733f";
        public const string ApiComIntegControlprop = "cd4c5197-dbd5-56f2-8ae5-1936113ff353";
        /// <summary>
        /// Shares its name stem with ApiComIntegAutomationLibId and ApiComIntegAutomationLibName in
        /// Symbol.
        /// </summary>
        public const string ApiComIntegAutomationLib = "844499f1-6e68-5e80-82ba-e4120d8d4676";
        public const string ApiComIntegDoc = "ac5271b8-4686-57f7-b5c1-2423116ef579";
        public const string ApiComIntegUtility = "537e16d1-5e8c-5c33-89be-52cfa92ced88";
        public const string TimelinerComLib = "b63aeb20-1220-5109-966d-2c782d02a8ba";
        /// <summary>
        /// Each P6 plugin variant (unversioned, V7, V82) has an Impl, a Project and a Task GUID.
        /// The Impl ones pair by name with the class names in Symbol.
        /// </summary>
        public const string TimelinerPluginP6Impl = "16d21c73-5384-54cc-bb0c-103f5e006195";
        public const string TimelinerPluginP6Project = "48e6ab0b-024f-59b4-913f-456ab9067322";
        public const string TimelinerPluginP6Task = "0eb2bc2d-8dce-5c3f-93fb-7579e6a0f00d";
        public const string TimelinerPluginP6V7Impl = "418f6b19-276f-5405-8868-2cae83c424fa";
        public const string TimelinerPluginP6V7Project = "9ad41367-a0d8-5e88-b119-3f18714f85af";
        public const string TimelinerPluginP6V7Task = "0b13ba12-40be-532d-b139-2fc750950b64";
        public const string TimelinerPluginP6V82Impl = "9f573f68-99fd-53bd-8ad4-9a1e171281e1";
        public const string TimelinerPluginP6V82Project = "adc56b97-0c71-5e3d-9a4e-f862b139f99e";
        public const string TimelinerPluginP6V82Task = "ff27e48b-8d39-598e-b2e4-603f20a7ee20";
        public const string InventorSwitchbackClassid = "7eb69edb-e9a5-5d74-acfc-9c6a3a55336e";
        public const string InventorSwitchbackClientid = "71a342e3-4e9e-55a3-90a9-eeac4a8736dd";
    }
}
