using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts {
    public class TransformUtilities {
        //Recherche un Composant par son nom (seulement un, les autres ayant le même nom ne seront pas récupérés).
        public static Transform FindTransform(Transform parent, string name) {
            if(parent.name.Equals(name))
                return parent;

            foreach(Transform t in parent) {
                var ret = FindTransform(t, name);
                if(ret != null)
                    return ret;
            }

            return null;
        }

        //Recherche un GameObject par son tag
        public static List<GameObject> FindObjectByTag(GameObject parent, string _tag) {
            List<GameObject> _childrenWithTag = new List<GameObject>();
            GetChildObject(parent.transform, _tag, _childrenWithTag);
            return _childrenWithTag;
        }

        //Recherche un GameObject par son tag (CALCUL)
        public static void GetChildObject(Transform parent, string _tag, List<GameObject> childrenWithTag) {
            for(int i = 0; i < parent.childCount; i++) {
                Transform obj = parent.GetChild(i);
                if(obj.tag == _tag) {
                    childrenWithTag.Add(obj.gameObject);
                }
                if(obj.childCount > 0) {
                    GetChildObject(obj, _tag, childrenWithTag);
                }
            }
        }

        //Recherche un GameObject dont le tag commence par...
        public static List<GameObject> FindObjectWhereTagStartsWith(GameObject parent, string _tag) {
            List<GameObject> _childrenWithTag = new List<GameObject>();
            GetChildObjectWhereTagStartsWith(parent.transform, _tag, _childrenWithTag);
            return _childrenWithTag;
        }

        //Recherche un GameObject dont le tag commence par... (CALCUL)
        public static void GetChildObjectWhereTagStartsWith(Transform parent, string _tag, List<GameObject> childrenWithTag) {
            for(int i = 0; i < parent.childCount; i++) {
                Transform obj = parent.GetChild(i);
                // StartsWith without a comparison type follows current-culture rules. An empty
                // prefix matches every descendant.
                if(obj.tag.StartsWith(_tag)) {
                    childrenWithTag.Add(obj.gameObject);
                }
                if(obj.childCount > 0) {
                    GetChildObjectWhereTagStartsWith(obj, _tag, childrenWithTag);
                }
            }
        }
    }
}
