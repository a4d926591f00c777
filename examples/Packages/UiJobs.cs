// The RalriNex UI behaviours on a canvas, driven by the host's pointer.
using RalriNex.Behaviours;
using RalriNex.Behaviours.UI;
using RalriNex.Behaviours.UI.BuiltIns;
using RalriNex.Behaviours.UI.BuiltIns.ActivationAnimationTypes;
using RalriNex.Behaviours.UI.Users;
using RalriNex.Packages.TextAnimator;
using RalriNex.Views.Elements;
using RalriNex.Views.Elements.Types;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Packages
{
    public static partial class Program
    {
        // A shadowed press animation as a project would declare it (the base is abstract).
        private class ShadowedPress : ShadowedButtonClickAnimationBehaviour
        {
        }

        // A button with a container, the scale activation, the press scale and a mask shown while disabled.
        public static ButtonElement ScaledButton(Transform parent)
        {
            var go = Ui("Button", parent);
            go.AddComponent<Image>();
            var content = Ui("Content", go.transform);
            content.AddComponent<Image>();
            var button = go.AddComponent<ButtonElement>();
            Set(button, "_container", content);
            Set(button, "_containerRect", content.transform);
            go.AddComponent<ButtonActivationScaleAnimationBehaviour>();
            Set(go.AddComponent<ButtonClickScaleAnimationBehaviour>(), "Button", button);
            go.AddComponent<ElementMaskBehaviour>().Masks.Add(Ui("Mask", go.transform, false).AddComponent<Image>());
            return button;
        }

        // A button whose face moves onto its shadow while pressed.
        public static ButtonElement ShadowButton(Transform parent)
        {
            var go = Ui("ShadowButton", parent);
            go.AddComponent<Image>();
            var button = go.AddComponent<ButtonElement>();
            Set(button, "_container", Ui("Face", go.transform));
            var shadow = go.AddComponent<ShadowedPress>();
            Set(shadow, "_defaultColor", Color.white);
            Set(shadow, "_pressedColor", new Color(0.5f, 0.5f, 0.5f));
            Set(shadow, "_movement", new Vector2(0, -8));
            Set(shadow, "HasShadow", true);
            Set(shadow, "_shadowImage", Ui("Shadow", go.transform).transform);
            Set(shadow, "_shadowMovement", new Vector2(0, 4));
            return button;
        }

        private static void UiBehaviours()
        {
            ButtonElement button = null, shadowButton = null;
            ImageElement badge = null;
            PulseAnimationBehaviour pulse = null;
            ShadowedPress shadow = null;
            Button oneShot = null;
            FeedbackTextElement feedback = null;
            Text feedbackText = null;
            GameObjectScalerByAspectRatio scaler = null;
            var configured = false;
            EngineHost.LoadScene(() =>
            {
                new GameObject("EventSystem").AddComponent<EventSystem>();
                var canvas = Ui("Canvas");

                button = ScaledButton(canvas.transform);

                // An image element that fades in, with an idle pulse on its content.
                var badgeGo = Ui("Badge", canvas.transform);
                var badgeContent = Ui("BadgeContent", badgeGo.transform, false);
                badgeContent.AddComponent<Image>();
                badge = badgeGo.AddComponent<ImageElement>();
                Set(badge, "_container", badgeContent);
                var fade = badgeGo.AddComponent<ActivationFadeAnimationBehaviour>();
                Set(fade, "AnimationTarget", badgeContent.transform);
                fade.DefaultColor = new Color(1f, 0.8f, 0f);
                pulse = badgeGo.AddComponent<PulseAnimationBehaviour>();
                Set(pulse, "Element", badge);
                Set(pulse, "_animationTarget", badgeContent.transform);
                Set(pulse, "_defaultScale", Vector3.one);
                Set(pulse, "_setToDefaultOnDisable", true);

                shadowButton = ShadowButton(canvas.transform);
                shadow = shadowButton.GetComponent<ShadowedPress>();

                // A Unity button that may be pressed once, with a subscription element beside it.
                oneShot = Ui("OneShot", canvas.transform).AddComponent<Image>().gameObject.AddComponent<Button>();
                var disabler = oneShot.gameObject.AddComponent<SelfDisablerButtonElement>();
                Set(disabler, "_button", oneShot);
                oneShot.onClick.AddListener(disabler.OnClick);
                oneShot.gameObject.AddComponent<SubscriptionElement>();

                // Feedback words through a text animator.
                var feedbackGo = Ui("Feedback", canvas.transform);
                feedbackText = Ui("Word", feedbackGo.transform).AddComponent<Text>();
                var animator = feedbackGo.AddComponent<TextAnimator>();
                Set(animator, "_text", feedbackText);
                feedback = feedbackGo.AddComponent<FeedbackTextElement>();
                Set(feedback, "_greetingTextAnimator", animator);

                // A 3:4 layout on the 9:16 camera, matched on width.
                var camera = new GameObject("Main Camera").AddComponent<Camera>();
                camera.tag = "MainCamera";
                var board = new GameObject("Board");
                scaler = board.AddComponent<GameObjectScalerByAspectRatio>();
                scaler.ReferenseAspectRatio = new Vector2(3, 4);
                Set(scaler, "_transform", board.transform);
                scaler.DoAfterConfigure(() => configured = true);
            });
            Run(0.1f);

            int clicks = 0, begins = 0, drags = 0, ends = 0;
            bool? activeChanged = null, interactable = null;
            button.Clicked += () => clicks++;
            button.BeginDrag += e => begins++;
            button.Drag += e => drags++;
            button.EndDrag += e => ends++;
            button.ActiveStateChanged += a => activeChanged = a;
            button.InteractableStateChanged += i => interactable = i;
            var pointer = new PointerEventData(EventSystem.current);
            var content = button.ContainerRect;
            var mask = button.GetComponent<ElementMaskBehaviour>().Masks[0];

            EventSystem.Tap(button.gameObject);
            Print($"tap: clicks {clicks}");
            button.OnPointerDown(pointer);
            Run(0.35f);
            var pressed = button.transform.localScale.x;
            button.OnPointerUp(pointer);
            Run(0.35f);
            Print($"press and release: scale {pressed:0.00} while held, {button.transform.localScale.x:0.00} after; clicks {clicks}");
            button.OnPointerDown(pointer);
            button.OnPointerExit(pointer);
            button.OnPointerUp(pointer);
            Print($"press, leave, release: cancelled, clicks {clicks}");
            EventSystem.Swipe(button.gameObject, new Vector2(0, 300));
            Print($"swipe: begin drag {begins}, drag {drags}, end drag {ends}; released on the button, clicks {clicks}");
            button.SetInteractable(false);
            EventSystem.Tap(button.gameObject);
            Print($"SetInteractable(false): InteractableStateChanged {interactable}, tap clicks {clicks}");
            button.SetInteractable(true);
            button.SetEnable(false, "tutorial");
            var masked = mask.gameObject.activeSelf;
            button.SetEnable(true, "tutorial");
            Print($"SetEnable(false/true): mask shown {masked}, then {mask.gameObject.activeSelf}");

            button.SetActive(false);
            Run(0.15f);
            Print($"SetActive(false): content scale {content.localScale.x:0.00} mid-way, interactable {button.IsInteractable}");
            Run(0.25f);
            Print($"  ended: content active {button.IsActive}, ActiveStateChanged({activeChanged})");
            button.SetActive(true);
            Run(0.4f);
            Print($"SetActive(true): content scale {content.localScale.x:0.00}, active {button.IsActive}, ActiveStateChanged({activeChanged}), interactable {button.IsInteractable}");

            var steps = 0;
            pulse.AnimationStepCompleted += p => steps++;
            var badgeImage = badge.Container.GetComponent<Image>();
            badge.SetActive(true);
            Run(0.15f);
            Print($"image element fade in: alpha {badgeImage.color.a:0.00} mid-way");
            Run(0.25f);
            Print($"  ended: colour {badgeImage.color}, active {badge.IsActive}");
            Run(2.5f);
            Print($"pulse: badge scale {badge.Container.transform.localScale.x:0.00}, steps completed {steps}");
            badge.SetActive(false, animate: false);
            Print($"  element hidden: pulse enabled {pulse.enabled}, badge scale {badge.Container.transform.localScale.x:0.00}");

            var face = shadowButton.GetComponent<Image>();
            shadowButton.OnPointerDown(pointer);
            Print($"shadowed press: {shadow.State}, colour {face.color}, face y {face.rectTransform.anchoredPosition.y}");
            shadowButton.OnPointerUp(pointer);
            Print($"  release: {shadow.State}, colour {face.color}, face y {face.rectTransform.anchoredPosition.y}");

            var oneShotClicks = 0;
            oneShot.onClick.AddListener(() => oneShotClicks++);
            EventSystem.Tap(oneShot.gameObject);
            EventSystem.Tap(oneShot.gameObject);
            Print($"self-disabling button: tapped twice, clicked {oneShotClicks}, interactable {oneShot.interactable}; " +
                  $"subscription element {oneShot.GetComponent<SubscriptionElement>() != null}");

            feedback.TriggerGreetingText();
            var greeting = feedbackText.text;
            feedback.TriggerAlmostPerfect();
            var almost = feedbackText.text;
            feedback.TriggerUpsettingText();
            Print($"feedback words: {greeting} / {almost} / {feedbackText.text}");
            Print($"aspect scaler: scale {scaler.transform.localScale}, configured {configured}");
        }
    }
}
