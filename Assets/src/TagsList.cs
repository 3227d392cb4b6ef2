// Tags des GameObjects (PrefabCreationController.tagPooledObject).
public enum TagsList
{
    Pooled
}
