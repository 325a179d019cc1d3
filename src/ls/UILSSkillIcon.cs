/*
 * Drives one skill button. A fill sprite shows cooldown progress, and the collider and icon style
 * follow whether any charges remain. A count label shows the charges for skills that store more
 * than one. Init must run first: it binds the skill, returns the collider's event listener and
 * resets the display.
 */
using UnityEngine;
using Lockstep;

namespace obneto.game.ls
{
    public class UILSSkillIcon : MonoBehaviour
    {
        public UISprite fillSprite;
        public UISprite iconSprite;
        public UISprite iconSprite2;
        public UISprite iconSprite3;
        public BoxCollider boxCollider;
        public Animation anim;
        public UILabel labelCount;
        public UIRocker rocker;

        private model.ISkill iSkill;
        private int _lastCount;

        public void Init(model.ISkill iSkill, out UIEventListener listener)
        {
            listener = UIEventListener.Get(boxCollider.gameObject, true);
            this.anim = GetComponent<Animation>();
            this.iSkill = iSkill;
            iconSprite.spriteName = iSkill.icon;
            iconSprite2.spriteName = iSkill.icon;
            this._lastCount = -1;
            // Since max is float.MaxValue, the fill starts at 0, and a count of 0 disables the
            // collider.
            SetSkillCD(0, float.MaxValue, 0);
            labelCount.gameObject.SetActive(iSkill.storeCount > 1);
        }

        public void SetSkillCD(float cur, float max, int count)
        {
            // The fill is cur/max clamped to 0..1: cur 3 with max 12 gives 0.25.
            fillSprite.fillAmount = Mathf.Clamp01(cur / max);
            if (count > 0)
                SetBoxColliderEnable(true);
            else
                SetBoxColliderEnable(false);

            if (labelCount.gameObject.activeSelf)
            {
                // The label is rewritten only when the count changes; the -1 set in Init forces
                // the first write.
                if (_lastCount != count)
                {
                    labelCount.text = count.ToString();
                    _lastCount = count;
                }
            }

        }

        public void SetBoxColliderEnable(bool value)
        {
            // Returning early keeps the animation from restarting each time SetSkillCD repeats the
            // same state.
            if (boxCollider.enabled == value)
            {
                return;
            }
            boxCollider.enabled = value;
            anim.Stop();
            if (value)
            {
                this.iconSprite.color = new Color(1, 1, 1, 1);
                anim.Play();
            }
            else
            {
                // The disabled state hides the two extra icons and dims the main icon's alpha.
                iconSprite2.gameObject.SetActiveIfNot(false);
                iconSprite3.gameObject.SetActiveIfNot(false);
                this.iconSprite.color = new Color(1, 1, 1, 0.5882353f);
            }
        }

    }

}
