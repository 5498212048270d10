/*
 * Shows collected secrets in four image cells. Inject, called by Zenject, gives cells 0 to 3 their
 * sprites from the secrets database by index and starts each one inactive and fully transparent.
 * Activate turns one cell on and fades it to white over one second.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DG.Tweening;

namespace Abandoned.Items
{
    public class SecretView : MonoBehaviour
    {
        [SerializeField] Image[] _cells = default;
        SecretsDataBase _secrets;

        [Inject]
        public void Inject(SecretsDataBase secrets)
        {
            _secrets = secrets;
            for (int i = 0; i < 4; i++)
            {
                _cells[i].sprite = _secrets.Get(i);
                _cells[i].gameObject.SetActive(false);
                _cells[i].color = Color.clear;
            }
        }

        public void Activate(int index)
        {
            _cells[index].gameObject.SetActive(true);
            _cells[index].DOColor(Color.white, 1.0f);
        }
    }
}
