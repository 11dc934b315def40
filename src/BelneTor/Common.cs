/*
 * Static extension helpers for Unity objects: get-or-add components, clone prefabs under a parent,
 * and restructure hierarchies by inserting or removing an intermediate node. The helpers come in
 * pairs whose Inverse half takes the inserted node out again: MoveChildrenToNewChild with
 * MoveChildrenToNewChildInverse, and MoveToNewParentBottom with MoveToNewParentBottomInverse. All
 * reparenting assigns Transform.parent, which keeps the world pose. The Component and GameObject
 * overloads of the hierarchy and destroy helpers forward to the Transform versions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

namespace BelneTor
{
    public static class Common
    {

        #region 组件

        /// <summary>
        /// 有就取，没有就加
        /// </summary>
        public static T GetSafeComponent<T>(this GameObject go) where T : Component
        {
            // if (t) uses Unity's object truthiness, so a destroyed component counts as missing
            // and a new one is added.
            var t = go.GetComponent<T>();
            if (t)
            {
                return t;
            }
            else
            {
                return go.AddComponent<T>();
            }
        }
        public static T GetSafeComponent<T>(this Component go) where T : Component
        {
            // The != here is Unity's overloaded comparison, so a null or destroyed component
            // throws with a message instead of being looked up.
            if (go != null)
            {
                var t = go.GetComponent<T>();
                if (t)
                {
                    return t;
                }
                else
                {
                    return go.gameObject.AddComponent<T>();
                }
            }
            else
            {
                throw new Exception("GetSafeComponent引用对象为空！");
            }
        }

        #endregion

        #region instance

        /// <summary>
        /// Clones the prefab, parents it and then forces the given local scale; the two-argument
        /// overload passes Vector3.one. A null parent leaves the clone at the scene root, and
        /// isSetActive activates an inactive clone.
        /// </summary>
        internal static GameObject Instantiate(GameObject gameObject, Transform parent, Vector3 localScale, bool isSetActive = true)
        {
            var tmp = UnityEngine.Object.Instantiate(gameObject) as GameObject;
            if (parent)
                tmp.transform.parent = parent;
            tmp.transform.localScale = localScale;
            if (isSetActive)
            {
                if (!tmp.activeSelf)
                    tmp.SetActive(true);
            }
            return tmp;
        }
        internal static GameObject Instantiate(GameObject gameObject, Transform parent)
        {
            return Instantiate(gameObject, parent, Vector3.one);
        }
        #endregion

        #region delete children
        public static void ClearChildren(Transform parent)
        {
            // Children are moved under a throwaway object and that object is destroyed. Destroy is
            // deferred, but childCount drops at once, so the loop ends and the parent is empty
            // immediately.
            GameObject go = new GameObject("DeleteGO");
            while (parent.childCount > 0)
                parent.GetChild(0).parent = go.transform;
            UnityEngine.Object.Destroy(go);
        }

        #endregion

        #region TryGetComponent

        public static bool TryGetComponent<T1>(this Component component, out T1 t) where T1 : Component
        {
            // Assigns the lookup to t and returns its Unity truthiness, so the result is false
            // when no live component is found.
            return (t = component.GetComponent<T1>()) ? true : false;
        }

        public static bool TryGetComponent<T1>(this Component component) where T1 : Component
        {
            return component.GetComponent<T1>() ? true : false;
        }

        #endregion

        #region 改变父子关系
        /// <summary>
        /// 添加节点，物体浮动>
        /// </summary>
        public static Transform MoveChildrenToNewChild(this Transform trans)
        {
            // The new node is appended as the last child and reset to local identity, so the loop
            // moves every original child from index 0 until only the node is left. For example,
            // children A, B and C plus _child make 4: A, B and C move and the count ends at 1.
            var parent = new GameObject("_child").transform;
            parent.parent = trans;
            Reset(parent);
            while (trans.childCount > 1)
            {
                var t = trans.GetChild(0);
                t.parent = parent;
            }
            return parent;
        }

        /// <summary>
        /// 添加节点，物体浮动>
        /// </summary>
        public static Transform MoveChildrenToNewChild(this Component trans)
        {
            return MoveChildrenToNewChild(trans.transform);
        }
        /// <summary>
        /// 添加节点，物体浮动>
        /// </summary>
        public static Transform MoveChildrenToNewChild(this GameObject trans)
        {
            return MoveChildrenToNewChild(trans.transform);
        }
        /// <summary>
        /// 给自己下新加节点 去除该节点
        /// </summary>
        public static void MoveChildrenToNewChildInverse(this Component trans)
        {
            MoveChildrenToNewChildInverse(trans.transform);
        }
        /// <summary>
        /// 给自己下新加节点 去除该节点
        /// </summary>
        public static void MoveChildrenToNewChildInverse(this GameObject trans)
        {
            MoveChildrenToNewChildInverse(trans.transform);
        }
        /// <summary>
        /// 给自己下新加节点 去除该节点
        /// </summary>
        public static void MoveChildrenToNewChildInverse(this Transform trans)
        {
            // Expects the single node made by MoveChildrenToNewChild; any other child count throws
            // before anything moves.
            if (trans.childCount != 1)
                throw new Exception(string.Format("物体下子物体数量不对，必须只能存在1个子物体"));
            var child = trans.GetChild(0);
            while (child.childCount > 0)
            {
                var t = child.GetChild(0);
                t.parent = trans;
            }
            // The node is already empty here, so the deferred Destroy removes only the node
            // itself.
            UnityEngine.Object.Destroy(child.gameObject);
        }




        /// <summary>
        /// 增加一个父级，物体的世界坐标不变
        /// </summary>
        public static Transform MoveToNewParentBottom(this Transform trans)
        {
            // With an existing parent, the new node is put under trans and reset, so it takes
            // trans's world position and rotation. It then moves to trans's old parent, keeping
            // that pose, so trans ends at local zero position and rotation under it. Without a
            // parent, the node stays at the world origin.
            var parent = new GameObject("_parent").transform;
            if (trans.parent)
            {
                parent.parent = trans;
                Reset(parent);
                parent.parent = trans.parent;
            }
            trans.parent = parent;
            return parent;
        }
        /// <summary>
        /// 增加一个父级，物体的世界坐标不变
        /// </summary>
        public static Transform MoveToNewParentBottom(this Component trans)
        {
            return MoveToNewParentBottom(trans.transform);
        }
        /// <summary>
        /// 增加一个父级，物体的世界坐标不变
        /// </summary>
        public static Transform MoveToNewParentBottom(this GameObject trans)
        {
            return MoveToNewParentBottom(trans.transform);
        }
        /// <summary>
        /// 给自己上新加的节点，下面加上自己的父节点 去除该节点
        /// </summary>
        public static void MoveToNewParentBottomInverse(this Component trans)
        {
            MoveToNewParentBottomInverse(trans.transform);
        }
        /// <summary>
        /// 给自己上新加的节点，下面加上自己的父节点 去除该节点
        /// </summary>
        public static void MoveToNewParentBottomInverse(this GameObject trans)
        {
            MoveToNewParentBottomInverse(trans.transform);
        }
        /// <summary>
        /// 给自己上新加的节点，下面加上自己的父节点 去除该节点
        /// </summary>
        public static void MoveToNewParentBottomInverse(this Transform trans)
        {
            // Reattaches trans to its grandparent, or to the scene root, keeping its world pose,
            // and then destroys the former parent along with any other children it still has.
            // Nothing happens if there is no parent.
            if (trans.parent)
            {
                var parent = trans.parent;
                if (trans.parent.parent != null)
                {
                    trans.parent = trans.parent.parent;
                }
                else
                {
                    trans.parent = null;
                }
                UnityEngine.Object.Destroy(parent.gameObject);
            }
        }

        #endregion

        #region transform

        public static void Reset(this Transform trans)
        {
            // Zero position, identity rotation and unit scale make the transform take its parent's
            // pose exactly.
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
        }
        public static void SetParent(this Transform trans, Transform parent)
        {
            // The assignment keeps the world pose, and Reset then snaps the child onto the parent.
            trans.parent = parent;
            trans.Reset();
        }

        #region generic method

        public static void SortTransformChildren(this Transform trans, Func<Transform, int> getInt)
        {
            // The SortedList orders the getInt keys ascending and rejects duplicates, so a child
            // whose key is already taken is logged as an error and left in place.
            var dic = new System.Collections.Generic.SortedList<int, Transform>(trans.childCount);
            foreach (Transform info in trans)
            {
                var key = getInt(info);
                if (!dic.ContainsKey(key))
                {
                    Debug.Log(info + ": " + key);
                    dic.Add(key, info);
                }
                else
                    Debug.LogError(key);
            }
            // Sending each child to the end in ascending key order sorts them at the back. For
            // example, keys 3, 1, 2 move 1, then 2, then 3. Skipped duplicates stay ahead of them.
            foreach (var item in dic)
            {
                item.Value.SetAsLastSibling();
            }

        }

        #endregion

        #endregion

        #region 销毁孩子
        /// <summary>
        /// These two overloads destroy the children through the Transform overload.
        /// </summary>
        public static void DestoryChildren<T>(this T trans) where T : Component
        {
            trans.transform.DestoryChildren();
        }
        public static void DestoryChildren(this GameObject trans)
        {
            trans.transform.DestoryChildren();
        }
        public static void DestoryChildren(this Transform trans)
        {

            // DestroyImmediate removes the child now, so childCount drops on each pass; with the
            // deferred Destroy this loop would never end.
            while (trans.childCount != 0)
            {
                var tmpChild = trans.GetChild(0);
                UnityEngine.Object.DestroyImmediate(tmpChild.gameObject);

            }
        }
        #endregion
    }
}
