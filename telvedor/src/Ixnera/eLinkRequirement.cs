namespace telvedor.Ixnera
{
    /// <summary>
    /// Identifiers for Link Requirements. This is simular to the SDO Configurations
    /// </summary>
    public enum eLinkRequirement {
        /// <summary> Tells that this value needs a link to be there. </summary>
        Required=0, 
        /// <summary> Tells that this value is deactivated when linked to something. </summary>
        Not_Required=1, 
        /// <summary> Tells that the requirement of a link is dependend of Logic. (ex. for Machine Profile Links) </summary>
        Logic_Dependant=2
    }
}
