namespace DataEditor
{
    // Ressources fortement typées de l'éditeur (EditeurLOC.resx)
    internal class EditeurLOC
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Created on first access and reused by every later call.
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("DataEditor.EditeurLOC", typeof(EditeurLOC).Assembly);
                return resourceMan;
            }
        }
    }
}
