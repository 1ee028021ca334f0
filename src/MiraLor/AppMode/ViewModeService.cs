/*
 * Keeps the inputs last passed to Update and derives the view-mode and editing flags from them on
 * every read, without caching. Update replaces all inputs together and then raises Changed, so
 * handlers read values that are consistent with each other.
 */
using System;

namespace MiraLor.AppMode
{
    public class ViewModeService
    {
        public event EventHandler Changed;

        private bool isViewModeConfigEnabled;
        private bool signInToEdit;
        private bool isSignInToEditImprovementsEnabled;
        private bool isFree;
        private bool isUserLogged;
        private bool isDocumentCreatedInThisSession;
        private bool isDocumentReadOnly;

        public bool IsUserViewMode
        {
            get
            {
                // A signed-in user is never put into user view mode when both the view-mode config
                // and sign-in-to-edit are on.
                if (isViewModeConfigEnabled && signInToEdit && isUserLogged)
                {
                    return false;
                }
                else
                {
                    // Otherwise view mode applies only to free users with the config on and a
                    // document not created in this session; for example, a free user opening an
                    // existing file gets true.
                    return isViewModeConfigEnabled && isFree && !isDocumentCreatedInThisSession;
                }
            }
        }

        public bool IsViewMode
        {
            get
            {
                // A read-only document forces view mode even when user view mode is off.
                return IsUserViewMode || isDocumentReadOnly;
            }
        }

        public bool IsEditingRestricted
        {
            get
            {
                // Restriction only applies to a signed-out user in user view mode on a writable
                // document with the improvements flag on.
                return IsUserViewMode && isSignInToEditImprovementsEnabled && !isUserLogged && !isDocumentReadOnly;
            }
        }

        public bool IsEditingEnabled
        {
            // Worked cases: a read-only document gives IsViewMode true and IsEditingRestricted
            // false, so editing is off; a signed-out free user with the improvements flag on is in
            // view mode but restricted, so editing stays enabled.
            get { return !IsViewMode || IsEditingRestricted; }
        }

        public void Update(
            bool isViewModeConfigEnabled, bool signInToEdit, bool isSignInToEditImprovementsEnabled, bool isFree, bool isUserLogged, bool isDocumentCreatedInThisSession, bool isDocumentReadOnly)
        {
            this.isViewModeConfigEnabled = isViewModeConfigEnabled;
            this.signInToEdit = signInToEdit;
            this.isSignInToEditImprovementsEnabled = isSignInToEditImprovementsEnabled;
            this.isFree = isFree;
            this.isUserLogged = isUserLogged;
            this.isDocumentCreatedInThisSession = isDocumentCreatedInThisSession;
            this.isDocumentReadOnly = isDocumentReadOnly;
            // Raised after all fields are assigned, so handlers never see a partial update.
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
