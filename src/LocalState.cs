namespace B2BAdmin50
{
    #region using

    using System;
    #endregion

    /// <summary>
    /// The client company the signed-in user acts for, kept for the life of the browser tab.
    /// </summary>
    public class LocalState
    {
        public Guid? SelectedClientId { get; set; }
        public string SelectedClientName { get; set; }
        public bool IsMaster { get; set; }
    }
}
