using Abandoned.Controllers;
using Abandoned.Items;
using Abandoned.Puzzles.Messages;
using Abandoned.Ui;
using Ui;
using UnityEngine;
using Zenject;

namespace Abandoned
{
    /// <summary>
    /// Binds the chapter's databases, views and controllers that the other installers leave out.
    /// </summary>
    public class GameInstaller : MonoInstaller
    {
        [SerializeField] private ItemDataBase _items;
        [SerializeField] private NoteDataBase _notes;
        [SerializeField] private NoteView _noteView;
        [SerializeField] private SecretsDataBase _secrets;
        [SerializeField] private SecretView _secretView;
        [SerializeField] private MessagesUi _messagesUi;
        [SerializeField] private TransitionsView _transitionsView;
        [SerializeField] private TeleportationAnimation _teleportationAnimation;
        [SerializeField] private Camera _camera;

        public override void InstallBindings()
        {
            Container.BindInstance(_items);
            Container.Bind<InputController>().AsSingle();

            Container.BindInstance(_notes);
            Container.BindInstance(_noteView);
            Container.Bind<NoteController>().AsSingle();

            Container.BindInstance(_secrets);
            Container.BindInstance(_secretView);
            Container.BindAllInterfacesAndSelf<SecretContoller>().To<SecretContoller>().AsSingle().NonLazy();

            Container.Bind<MessagesDataBase>().AsSingle();
            Container.BindInstance(_messagesUi);
            Container.Bind<MessagesController>().AsSingle();
            Container.Bind<LocalizationManager>().AsSingle();

            Container.BindSignal<AbandonedSignal.OnLocationSwap>();
            Container.BindInstance(_camera);
            Container.BindInstance(_teleportationAnimation);
            Container.BindInstance(_transitionsView);
            Container.Bind<TransitionManager>().AsSingle();
        }
    }
}
