// Stand-in for the Unity engine: the one scene, the life cycle of its components and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static bool pointing;
        internal static int pointX;
        internal static int pointY;

        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool loading = true;
        private static GameObject hovered;

        // Destroys the whole scene and sets time, input and the screen back; each scene builder calls it first.
        public static void Reset()
        {
            foreach (var gameObject in objects)
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            animators.Clear();
            routines.Clear();
            loading = true;
            hovered = null;
            pointing = false;
            Time.frameCount = 0;
            Screen.SetResolution(1024, 768, false);
            Input.Reset();
            Application.quit = false;
            GUI.labels.Clear();
        }

        /// <summary>
        /// Each frame runs Awake, Start, mouse messages, Update, coroutines, animator clip ends and
        /// OnGUI, in that order; unlike Unity, no LateUpdate, FixedUpdate or physics step is ever
        /// sent.
        /// </summary>
        public static void Frame()
        {
            loading = false;
            foreach (var behaviour in behaviours.ToArray())
            {
                Awake(behaviour);
            }
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }

            MouseMessages();

            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }

            foreach (var routine in routines.ToArray())
            {
                if (routines.Contains(routine) && routine.frame < Time.frameCount && Time.time >= routine.resumeAt)
                {
                    Step(routine);
                }
            }

            foreach (var animator in animators.ToArray())
            {
                if (!animator.destroyed && animator.enabled && animator.gameObject.activeInHierarchy)
                {
                    animator.Tick();
                }
            }

            GUI.labels.Clear();
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Send(behaviour, "OnGUI");
                }
            }

            Time.frameCount++;
            Input.EndFrame();
        }

        internal static void Send(GameObject gameObject, string message)
        {
            foreach (var component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    Send(behaviour, message);
                }
            }
        }

        private static void Send(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            try
            {
                // If a message method is declared as IEnumerator, its iterator is dropped here and
                // its body never runs, whereas Unity runs such a Start as a coroutine.
                method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void Awake(Component component)
        {
            if (!component.awoken && component is MonoBehaviour behaviour)
            {
                component.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Unity casts a ray from the camera through the mouse; this stub hits a collider only when
        /// its rounded x and z equal the pointed cell, takes the highest y among those hits, sends
        /// OnMouseOver every frame and sends OnMouseExit to an object that is no longer hit.
        /// </summary>
        private static void MouseMessages()
        {
            GameObject hit = null;
            foreach (var collider in colliders)
            {
                var position = collider.transform.position;
                if (pointing && collider.gameObject.activeInHierarchy &&
                    Math.Round(position.x) == pointX && Math.Round(position.z) == pointY &&
                    (hit == null || position.y > hit.transform.position.y))
                {
                    hit = collider.gameObject;
                }
            }
            if (hovered != null && hovered != hit)
            {
                Send(hovered, "OnMouseExit");
            }
            hovered = hit;
            if (hit != null)
            {
                Send(hit, "OnMouseOver");
            }
        }

        internal static void Attach(GameObject gameObject, Component component)
        {
            component.gameObject = gameObject;
            gameObject.components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviours.Add(behaviour);
            }
            if (component is Collider collider)
            {
                colliders.Add(collider);
            }
            if (component is Animator animator)
            {
                animators.Add(animator);
            }
        }

        /// <summary>
        /// While the scene is being built, up to the first Frame, a new component waits until that
        /// Frame for Awake, whereas Unity calls Awake inside AddComponent; after that the component
        /// gets Awake at once even on an inactive object, which Unity would leave until activation.
        /// </summary>
        internal static Component Add(GameObject gameObject, Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!gameObject.components.Exists(c => require.type.IsInstanceOfType(c)))
                {
                    Add(gameObject, require.type);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            Attach(gameObject, component);
            if (!loading)
            {
                Awake(component);
            }
            return component;
        }

        internal static void Destroy(Object target)
        {
            if (target is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                gameObject.transform.SetParent(null);
                foreach (var component in gameObject.components.ToArray())
                {
                    Destroy(component);
                }
                gameObject.destroyed = true;
                objects.Remove(gameObject);
            }
            else if (target is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                behaviours.Remove(component as MonoBehaviour);
                colliders.Remove(component as Collider);
                animators.Remove(component as Animator);
                routines.RemoveAll(r => r.owner == component);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        private static void Step(Routine routine)
        {
            bool next;
            try
            {
                next = routine.body.MoveNext();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                next = false;
            }
            if (!next)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = Time.frameCount;
            routine.resumeAt = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        internal static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Clone(original.transform, null, copies);
            copy.name = original.name + "(Clone)";
            foreach (var pair in copies)
            {
                if (pair.Key is Component component && !(component is Transform))
                {
                    CopyFields(component, pair.Value, typeof(Component), copies);
                }
            }
            if (!loading)
            {
                foreach (var value in copies.Values)
                {
                    if (value is Component component)
                    {
                        Awake(component);
                    }
                }
            }
            return copy;
        }

        private static GameObject Clone(Transform source, Transform parent, Dictionary<Object, Object> copies)
        {
            var gameObject = new GameObject(source.gameObject.name);
            gameObject.SetActive(source.gameObject.activeSelf);
            gameObject.transform.SetParent(parent);
            gameObject.transform.localPosition = source.localPosition;
            gameObject.transform.localRotation = source.localRotation;
            gameObject.transform.localScale = source.localScale;
            copies[source.gameObject] = gameObject;
            copies[source] = gameObject.transform;
            foreach (var component in source.gameObject.components)
            {
                if (!(component is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(component.GetType());
                    Attach(gameObject, copy);
                    copies[component] = copy;
                }
            }
            foreach (var child in source.children)
            {
                Clone(child, gameObject.transform, copies);
            }
            return gameObject;
        }

        private static void CopyFields(object source, object copy, Type stop, Dictionary<Object, Object> copies)
        {
            for (var type = source.GetType(); type != stop; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) &&
                        !typeof(Delegate).IsAssignableFrom(field.FieldType) && !(field.FieldType.IsArray && field.FieldType.GetArrayRank() > 1))
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(source), copies));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object target)
            {
                return copies.TryGetValue(target, out var copy) ? copy : target;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return copy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, typeof(object), copies);
                return copy;
            }
            return value;
        }
    }
}
