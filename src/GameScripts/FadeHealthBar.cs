/*
 * Drives a two-layer health bar: a front fill image and a back fill image, where one jumps to the
 * new value and the other follows it with a one-second DOTween animation. A drop leaves a trailing
 * strip that shrinks, and a gain grows in. Start resets both fills to full and reads the maximum
 * health from GameManager. SetPlayerHealth then turns each health value into a 0–1 fill and picks
 * which image jumps and which animates.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GameScripts
{
    public class FadeHealthBar : MonoBehaviour
    {
        public Image imgFadeHealthBar;
        public Image imgHealthBar;

        private float _floatOriginHealth;
        private float _fadeHealthBarFillValue = 1;
        private float _healthBarFillValue = 1;
        private float _currentFillValue;
        private float _newFillValue;

        private Tweener tween;

        // Use this for initialization
        void Start()
        {
            ResetValue();
        }

        public void SetPlayerHealth(float newHealth)
        {
            // Stops any running tween first so the two bars never animate at once. The stopped
            // tween leaves its field at the last value it reached, and that value becomes the
            // start of the next animation.
            if (tween != null) tween.Kill();

            _newFillValue = Mathf.Clamp01(newHealth / _floatOriginHealth);

            // Example with 100 start health: a hit to 60 gives 0.6, so the front bar jumps to 0.6
            // and the back bar slides from its current value to 0.6 over 1 s. An equal value falls
            // to the else branch, so the back bar jumps and the front bar animates toward it.
            if (_newFillValue < _currentFillValue)
            {
                _healthBarFillValue = _newFillValue;
                imgHealthBar.fillAmount = _newFillValue;
                tween = DOTween.To(() => { return _fadeHealthBarFillValue; }, x =>
                {
                    _fadeHealthBarFillValue = x;
                    imgFadeHealthBar.fillAmount = x;
                }, _healthBarFillValue, 1f);
            }
            else
            {
                _fadeHealthBarFillValue = _newFillValue;
                imgFadeHealthBar.fillAmount = _newFillValue;
                tween = DOTween.To(() => { return _healthBarFillValue; }, x =>
                {
                    _healthBarFillValue = x;
                    imgHealthBar.fillAmount = x;
                }, _fadeHealthBarFillValue, 1f);
            }

            _currentFillValue = _newFillValue;
        }

        private void ResetValue()
        {
            if (tween != null) tween.Kill();
            // Fill is health divided by this value, so it must be set before SetPlayerHealth runs;
            // Start does that through ResetValue.
            _floatOriginHealth = GameManager.instance.playerStartHealth;
            _fadeHealthBarFillValue = 1;
            _healthBarFillValue = 1;
            _currentFillValue = 1;
            _newFillValue = 1;

            imgHealthBar.fillAmount = 1;
            imgFadeHealthBar.fillAmount = 1;
        }
    }
}
