// Stand-in for the Unity engine, which can't be had here: objects, components, transforms and
// scripts, with only the members that the game's scripts (src/) and the start (host/) use.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// An active copy in the scene of the object, its children and its components with their
        /// field values.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.SetActive(true);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Removes a GameObject with its children, or a single component, once t seconds of scaled
        /// time have passed, at the earliest at the end of this frame.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.Later(t, () => obj.Remove());
        }

        internal virtual void Remove() { }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        public readonly List<Component> components = new List<Component>();
        /// <summary>
        /// False for a prefab, which is kept out of the scene, and for a destroyed object.
        /// </summary>
        internal bool inScene;
        bool active = true;

        public GameObject(string name, GameObject parent = null, bool inScene = true)
        {
            this.name = name;
            transform = new Transform(this, parent?.transform);
            this.inScene = parent?.inScene ?? inScene;
            if (this.inScene)
            {
                SceneManager.objects.Add(this);
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => SceneManager.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        internal GameObject Copy(GameObject parent)
        {
            GameObject copy = new GameObject(name, parent) { tag = tag, layer = layer, active = active };
            copy.transform.local = transform.local;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components)
            {
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Copy(copy);
            }
            return copy;
        }

        internal override void Remove()
        {
            inScene = false;
            SceneManager.objects.Remove(this);
            transform.parent?.children.Remove(transform);
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Remove();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal virtual Component Clone() => (Component)MemberwiseClone();

        internal override void Remove()
        {
            gameObject.components.Remove(this);
        }
    }

    /// <summary>
    /// A script. Its Start, Update, OnCollisionEnter2D and OnTriggerEnter2D are called by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.started = false;
            return copy;
        }

        /// <summary>
        /// Calls the script's method of that name after that many seconds of scaled time, unless the
        /// script is gone by then.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.Later(time, () =>
            {
                if (gameObject.inScene && gameObject.components.Contains(this))
                {
                    Engine.Call(this, methodName);
                }
            });
        }
    }

    public class Transform
    {
        internal readonly GameObject gameObject;
        internal readonly Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Position relative to the parent, so that a child moves with it.
        /// </summary>
        internal Vector3 local;
        public Quaternion rotation;

        internal Transform(GameObject owner, Transform parent)
        {
            gameObject = owner;
            this.parent = parent;
            parent?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }

        internal GameObject root => parent == null ? gameObject : parent.root;

        /// <summary>
        /// Moves along the object's own axes, turned by its rotation about z.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            double angle = rotation.eulerAngles.z * System.Math.PI / 180;
            float cos = (float)System.Math.Cos(angle), sin = (float)System.Math.Sin(angle);
            position += new Vector3(translation.x * cos - translation.y * sin, translation.x * sin + translation.y * cos, translation.z);
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// A blank placeholder for the game's art: it has only its name.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}
