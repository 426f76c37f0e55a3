/*
 * Gathers in one enum the request numbers used on the plugin side, grouped as plugin running,
 * shared data, view and camera, mesh creation and event control. Most members take their value
 * from PXCPluginConnectorID through an int cast, so a renumbering there carries over here without
 * edits. The last three come from a fixed number or from PXConnectorID instead.
 */
using PXCPlugin.Event;

namespace PXCPlugin
{
    /// <summary>
    /// Numbers of the plugin-side requests. Each PROT_ value is the host's request number
    /// (PXCPluginConnectorID); the others are what the host sends to the event connector.
    /// </summary>
    internal static class port
    {
        /// <summary>
        /// Reached as port.CL_PXCMDARG inside this assembly; cast a member to int to get its
        /// request number.
        /// </summary>
        internal enum CL_PXCMDARG
        {
            /// <summary>
            /// Plugin requests: counting, finding, describing and running registered PE plugins
            /// and, from PROT_CPluginCount on, the CPlugin entries; the names here differ from the
            /// connector names, so match a request by its right-hand side.
            /// </summary>
            PROT_PEPluginCount = (int)PXCPluginConnectorID.RunPlugin_RegisteredPluginCount,
            PROT_FindPEPlugins = (int)PXCPluginConnectorID.RunPlugin_FindRegisteredPluginIndex,
            PROT_GetPEPluginInfo = (int)PXCPluginConnectorID.RunPlugin_GetPluginInfo,
            PROT_RunPEPlugin = (int)PXCPluginConnectorID.RunPlugin_RunRegisteredPlugin,
            PROT_CPluginCount = (int)PXCPluginConnectorID.RunPlugin_RegisteredCPluginCount,
            PROT_FindPXCPlugins = (int)PXCPluginConnectorID.RunPlugin_FindRegisteredCPluginIndex,
            PROT_GetPXCPluginInfo = (int)PXCPluginConnectorID.RunPlugin_GetCPluginInfo,
            /// <summary>
            /// Maps to the second CPlugin info request, RunPlugin_GetCPluginInfo2, not to
            /// RunPlugin_GetCPluginInfo.
            /// </summary>
            PROT_GetTargetPluginInfo = (int)PXCPluginConnectorID.RunPlugin_GetCPluginInfo2,
            PROT_RunPXCPlugin = (int)PXCPluginConnectorID.RunPlugin_RunRegisteredCPlugin,

            /// <summary>
            /// Shared-data requests set and get an int, a string or a byte buffer;
            /// PROT_SetShareData and PROT_GetShareDataValue are the int forms, and removal maps to
            /// ShareObject_RemoveInt.
            /// </summary>
            PROT_SetShareData = (int)PXCPluginConnectorID.ShareObject_SetInt,
            PROT_SetShareDataString = (int)PXCPluginConnectorID.ShareObject_SetString,
            PROT_SetShareDataBuffer = (int)PXCPluginConnectorID.ShareObject_SetBytes,
            PROT_GetShareDataValue = (int)PXCPluginConnectorID.ShareObject_GetInt,
            PROT_GetShareDataString = (int)PXCPluginConnectorID.ShareObject_GetString,
            PROT_GetShareDataBuffer = (int)PXCPluginConnectorID.ShareObject_GetBytes,
            PROT_RemoveShareData = (int)PXCPluginConnectorID.ShareObject_RemoveInt,

            /// <summary>
            /// View requests; get and set pairs exist for the camera rotate centre, V cursor, V
            /// frame visibility, vector and origin, and body and joint visibility, while camera
            /// target, position and up vector are only read, and PROT_CameraParameterSet maps to
            /// SetCameraView.
            /// </summary>
            PROT_UpdateView = (int)PXCPluginConnectorID.PmxViewForm_UpdateView,
            PROT_ViewClientSize = (int)PXCPluginConnectorID.PmxViewForm_GetClientSize,
            PROT_ViewSuerfacePosition = (int)PXCPluginConnectorID.PmxViewForm_GetScreenPosition,
            PROT_ViewMatrix = (int)PXCPluginConnectorID.PmxViewForm_GetViewMatrix,
            PROT_ProjectionMatrix = (int)PXCPluginConnectorID.PmxViewForm_GetProjectionMatrix,
            PROT_Viewport = (int)PXCPluginConnectorID.PmxViewForm_GetViewport,
            PROT_CameraRotateCenter = (int)PXCPluginConnectorID.PmxViewForm_GetCameraRotateOrigin,
            PROT_SetCameraRotateCenter = (int)PXCPluginConnectorID.PmxViewForm_SetCameraRotateOrigin,
            PROT_CameraTarget = (int)PXCPluginConnectorID.PmxViewForm_GetCameraTarget,
            PROT_CameraPosition = (int)PXCPluginConnectorID.PmxViewForm_GetCameraPosition,
            PROT_CameraUpvector = (int)PXCPluginConnectorID.PmxViewForm_GetCameraUpVector,
            PROT_CameraParameterSet = (int)PXCPluginConnectorID.PmxViewForm_SetCameraView,
            PROT_VCursorPosition = (int)PXCPluginConnectorID.PmxViewForm_GetVCursorOrigin,
            PROT_SetVCursorPosition = (int)PXCPluginConnectorID.PmxViewForm_SetVCursorOrigin,
            PROT_VAxisVisible = (int)PXCPluginConnectorID.PmxViewForm_IsEnableVFrame,
            PROT_SetVAxisVisible = (int)PXCPluginConnectorID.PmxViewForm_ChangeEnableVFrame,
            PROT_GetVAxis = (int)PXCPluginConnectorID.PmxViewForm_GetVFrameVector,
            PROT_SetVAxis = (int)PXCPluginConnectorID.PmxViewForm_SetVFrameVector,
            PROT_VAxisOrigin = (int)PXCPluginConnectorID.PmxViewForm_GetVFrameOrigin,
            PROT_SetVAxisOrigin = (int)PXCPluginConnectorID.PmxViewForm_SetVFrameOrigin,
            PROT_BodyVisibles = (int)PXCPluginConnectorID.PmxViewForm_GetBodyVisibles,
            PROT_SetBodyVisibles = (int)PXCPluginConnectorID.PmxViewForm_SetBodyVisibles,
            PROT_JointVisibles = (int)PXCPluginConnectorID.PmxViewForm_GetJointVisibles,
            PROT_SetJointVisibles = (int)PXCPluginConnectorID.PmxViewForm_SetJointVisibles,

            /// <summary>
            /// Requests that build box, sphere, cylinder, torus and text meshes.
            /// </summary>
            PROT_CreateBox = (int)PXCPluginConnectorID.CreateMeshObject_Box,
            PROT_CreateSphere = (int)PXCPluginConnectorID.CreateMeshObject_Sphere,
            PROT_CreateCylinder = (int)PXCPluginConnectorID.CreateMeshObject_Cylinder,
            PROT_CreateTorus = (int)PXCPluginConnectorID.CreateMeshObject_Torus,
            PROT_CreateText = (int)PXCPluginConnectorID.CreateMeshObject_Text,

            /// <summary>
            /// Event requests: adding and removing a material key, removing a plugin's event
            /// connector, and reporting that the view listener, the UI-model listener or the
            /// UI-model event status has changed.
            /// </summary>
            PROT_CreateEvMKey = (int)PXCPluginConnectorID.CreateModel_AddMaterialKey,
            PROT_RemoveEvMKey = (int)PXCPluginConnectorID.CreateModel_RemoveMaterialKey,
            PROT_RemovePGEvListeners = (int)PXCPluginConnectorID.PluginEventNotify_RemoveConnector,
            PROT_ChangedViewListener = (int)PXCPluginConnectorID.ViewListenerChanged,
            PROT_ChangedUIModelListener = (int)PXCPluginConnectorID.UIModelListenerChanged,
            PROT_ChangedUIModelEvStatus = (int)PXCPluginConnectorID.UIModelEventChanged,

            /// <summary>
            /// A fixed number rather than a connector ID; C# allows two enum members to share a
            /// value without error, so keep it clear of the values the cast members take.
            /// </summary>
            INTERNAL_REMOVE_UIMODEL_EV_LISTENER = 5100,
            /// <summary>
            /// The two debug counts come from PXConnectorID, a different enum, so the compiler does
            /// not check them against the PXCPluginConnectorID values above.
            /// </summary>
            DEBUG_VIEW_EV_COUNT = (int)PXConnectorID.GetViewListenerCount,
            DEBUG_UIM_EV_COUNT = (int)PXConnectorID.GetUIModelListenerCount,
        }
    }
}
