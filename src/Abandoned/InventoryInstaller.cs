/*
 * Installs the inventory scene's bindings: its signals, the cell database sized by serialized
 * settings, the IInventory implementation, per-item controllers and their views, and the
 * InventoryController that starts everything through Zenject's initialization. It then
 * instantiates the collision layer and inventory panel prefabs under the scene's UI/Screen object.
 * It also registers the item, cell and floating image prefabs so they are created on demand.
 * Prefabs come from the Settings instance bound by AbandonedSettingsInstaller.
 */
using System;
using Abandoned;
using Abandoned.Audio;
using Abandoned.Helpers;
using Abandoned.Items;
using Abandoned.Ui;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using FenleZo;

namespace Abandoned
{
    public class InventoryInstaller : MonoInstaller
    {
        /// <summary>
        /// This is injected before InstallBindings runs, and BuildUI reads its prefabs.
        /// </summary>
        [Inject]
        private readonly Settings _settings;

		public PrefabForAspectRatio[] inventoriesForAspectRatios;
		
		private GameObject _inventoryPrefab;
        
        [SerializeField]
        private InventoryDataBase.Settings _inventorySettings;

        public override void InstallBindings()
        {
            InstallSignals();

            Container.BindInstance(_inventorySettings).AsSingle();
            // NonLazy creates the database at install time rather than on first request.
            Container.Bind<InventoryDataBase>().AsSingle().NonLazy();

            Container.Bind<IInventory>().To<AbandonedInventory>().AsSingle().NonLazy();
            // Without AsSingle each resolve gets a new view, so every ItemController made by the
            // factory has its own.
            Container.Bind<ItemAndCellView>().To<ItemAndCellView>();

            Container.BindFactory<ItemController, ItemController.Factory>();
            // Binding to all its interfaces registers it as IInitializable and IDisposable, so
            // Zenject calls Initialize, which starts the saved-inventory load.
            Container.BindAllInterfaces<InventoryController>().To<InventoryController>().AsSingle().NonLazy();

            BuildUI();
        }

        private void BuildUI()
        {
			// The inventory prefab is whatever JalbeRel.GetAspectRatioPrefab picks from
			// inventoriesForAspectRatios.
			_inventoryPrefab = JalbeRel.GetAspectRatioPrefab(inventoriesForAspectRatios);

			var holder = GameObject.Find("UI/Screen").transform;
			Container.BindAllInterfacesAndSelf<GameCollisionLayer>().FromPrefab(_settings.CollisionLayer)
					.WithGameObjectName("Collision Layer").UnderTransform(holder).AsSingle();
			Container.BindAllInterfacesAndSelf<InventoryView>().FromPrefab(_inventoryPrefab)
                .WithGameObjectName("Inventory").UnderTransform(holder).AsSingle();
            // Unlike the two singles above, these bindings have no scope, so each resolve
            // instantiates a new copy of the prefab.
            Container.BindAllInterfacesAndSelf<ItemView>().FromPrefab(_settings.Item).WithGameObjectName("Item");
            Container.BindAllInterfacesAndSelf<CellView>().FromPrefab(_settings.Cell).WithGameObjectName("Cell");
            Container.BindAllInterfacesAndSelf<Image>().FromPrefab(_settings.Floating).WithGameObjectName("Floating");
        }

        private void InstallSignals()
        {
            Container.BindSignal<InventorySignal.OnPickUp>();
            Container.BindSignal<InventorySignal.OnToggleClick>();
            Container.BindSignal<InventorySignal.OnUse>();
            Container.BindSignal<InventorySignal.OnPoachClick>();
        }

        [Serializable]
        public class Settings
        {
            [Header("Animation")]
            public float Offset = 150;
            public float PoachOffset = 250;
            public AnimationEasedSettings Panel;
            public AnimationEasedSettings Button;
            
            [Header("Ui")]
            public int InventorySize;
            public InventoryView Inventory;
            public Image Floating;
            public ItemView Item;
            public CellView Cell;
            public GameCollisionLayer CollisionLayer;
            
            [Header("Sounds")]
            public AudioClip PickUp;
            public AudioClip Combine;
            public AudioClip Use;
            public AudioClip Open;
            public AudioClip Close;
        }
    }
}
