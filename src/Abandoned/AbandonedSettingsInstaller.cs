/*
 * Asset-based Zenject installer that binds the inventory and transition settings edited on this
 * asset, so InventoryInstaller and TransitionsView can inject them.
 */
using Abandoned.Audio;
using Abandoned.Controllers;
using Abandoned.Ui;
using UnityEngine;
using Zenject;

namespace Abandoned
{
    [CreateAssetMenu(fileName = "AbandonedSettings", menuName = "Installers/AbandonedSettings")]
    public class AbandonedSettingsInstaller : ScriptableObjectInstaller<AbandonedSettingsInstaller>
    {
	    [Header("Editor setup")]
	    public bool editorUseDlc;
	    
        [Header("Game setup")]
        [SerializeField]
        public InventoryInstaller.Settings InventorySettings;
        
        [SerializeField]
        TransitionManager.Settings TransitionsSettings;
        
        public override void InstallBindings()
        {
            // BindInstance registers the exact objects serialized on this asset, so every
            // injection of these settings types gets these same instances.
            Container.BindInstance(InventorySettings);
            Container.BindInstance(TransitionsSettings);
        }
    }
}
