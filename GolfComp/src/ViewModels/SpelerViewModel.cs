/*
 * Wraps one SpelerModel row so it can be edited through bindable properties while recording
 * whether the row has changed. Each setter compares the new value with the model's current value
 * and, only when they differ, writes it straight into the model and sets IsModified. Setting a
 * property to the value it already has leaves the flag as it was. Nothing in this class sets the
 * flag back to false.
 */
using DataAccessLibrary.Models;

namespace GolfComp.ViewModels
{
    public class SpelerViewModel
    {
        public SpelerViewModel(SpelerModel spelmodel)
        {
            // A null model is replaced by a new SpelerModel, so every property getter can read
            // SpelModel without a null check.
            this.SpelModel = spelmodel ?? new SpelerModel();
        }

        /// <summary>
        /// We need the source model when saving/updating data.
        /// </summary>
        internal SpelerModel SpelModel { get; set; }

        /// <summary>
        /// Current row has changes or not.
        /// </summary>
        internal bool IsModified { get; set; } = false;

        #region Properties

        public string Voornaam
        {
            get => this.SpelModel.Voornaam;
            set
            {
                // String inequality compares by value, so assigning an equal string does not mark
                // the row modified, even if it is a different instance, but changing between null
                // and an empty string counts as a change.
                if (value != this.SpelModel.Voornaam)
                {
                    this.SpelModel.Voornaam = value;
                    this.IsModified = true;
                }
            }
        }

        public string Achternaam
        {
            get => this.SpelModel.Achternaam;
            set
            {
                if (value != this.SpelModel.Achternaam)
                {
                    this.SpelModel.Achternaam = value;
                    this.IsModified = true;
                }
            }
        }

        public double Handicap
        {
            get => this.SpelModel.Handicap;
            set
            {
                // Doubles are compared exactly, so 12.4 against 12.40000001 counts as a change,
                // and because NaN never equals anything, assigning NaN always sets IsModified.
                if (value != this.SpelModel.Handicap)
                {
                    this.SpelModel.Handicap = value;
                    this.IsModified = true;
                }
            }
        }

        public string Telefoon
        {
            get => this.SpelModel.Telefoon;
            set
            {
                if (value != this.SpelModel.Telefoon)
                {
                    this.SpelModel.Telefoon = value;
                    this.IsModified = true;
                }
            }
        }

        public string Email
        {
            get => this.SpelModel.Email;
            set
            {
                if (value != this.SpelModel.Email)
                {
                    this.SpelModel.Email = value;
                    this.IsModified = true;
                }
            }
        }

        /// <summary>
        /// Ids are stored as given, and this class does not check that the club or team exists.
        /// </summary>
        public int ClubId
        {
            get => this.SpelModel.ClubId;
            set
            {
                if (value != this.SpelModel.ClubId)
                {
                    this.SpelModel.ClubId = value;
                    this.IsModified = true;
                }
            }
        }

        public int TeamId
        {
            get => this.SpelModel.TeamId;
            set
            {
                if (value != this.SpelModel.TeamId)
                {
                    this.SpelModel.TeamId = value;
                    this.IsModified = true;
                }
            }
        }

        public int PuntenVoor
        {
            get => this.SpelModel.PuntenVoor;
            set
            {
                if (value != this.SpelModel.PuntenVoor)
                {
                    this.SpelModel.PuntenVoor = value;
                    this.IsModified = true;
                }
            }
        }

        public int PuntenTegen
        {
            get => this.SpelModel.PuntenTegen;
            set
            {
                if (value != this.SpelModel.PuntenTegen)
                {
                    this.SpelModel.PuntenTegen = value;
                    this.IsModified = true;
                }
            }
        }

        #endregion
    }
}
