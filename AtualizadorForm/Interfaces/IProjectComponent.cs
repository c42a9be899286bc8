/*
 * Declares the members a component offers for a ClientProject: getting, setting and editing
 * values, three boolean validation checks, a modification check, and a ClientProjectError list.
 */
using PelsaRel.Models;
using System.Collections.Generic;

namespace AtualizadorForm.Interfaces
{
    public interface IProjectComponent
    {
        ClientProject GetValues();
        void EditValues(ClientProject clientProject);
        bool ValidateToInstall(ClientProject project);
        bool ValidateToAdd(ClientProject project);
        List<ClientProjectError> ErrorList { get; }
        void SetValues(ClientProject project);
        bool ValidateToEdit(ClientProject project);
        bool IsModified(ClientProject project);
    }
}
