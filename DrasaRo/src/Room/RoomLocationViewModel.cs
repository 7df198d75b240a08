namespace DrasaRo.Room
{
    using DatabaseInterface;
    using SelnoNor.Rooms;
    using NNViewModel;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>Room Location View Model</summary>
    /// <seealso cref="WindowViewModel" />
    public class RoomLocationViewModel : WindowViewModel
    {
        #region Fields

        private RoomLocations _roomLocations;
        /// <summary>
        /// Pending edits keyed by RoomRef; each value is the edited copy of the room, not yet
        /// written to the database.
        /// </summary>
        private Dictionary<string, RoomLocation> _rowsChanged = new Dictionary<string, RoomLocation>();

        #endregion //Fields

        #region Constructors

        /// <summary>Constructor</summary>
        public RoomLocationViewModel()
        {
            AddRoomCommand = new Command(AddRoomExecute);
        }

        #endregion //Constructors

        #region Methods

        /// <summary>Window loaded event</summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        protected override void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            base.OnWindowLoaded(sender, e);

            _roomLocations = DatabaseFactory.Model<RoomLocations>();
            UpdateView();
        }

        /// <summary>Called when application is idle</summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);

            // Recomputing on idle records the current edits into _rowsChanged and enables Apply
            // while any row is pending.
            ApplyData = HasRoomChanged(SelectedRoom);

            ApplyCommand.RaiseCanExecute();
            // Reset after each idle pass so the next edit is detected afresh.
            HasPropertyChanged = false;
        }

        /// <summary>Call from NotifyPropertyChanged() on property changed</summary>
        /// <param name="info">Name of the changed property</param>
        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);

            // Without a selected room there is nothing to compare edits against.
            if (SelectedRoom == null)
            {
                return;
            }

            switch (info)
            {
                case "RoomName":
                    if (SelectedRoom.RoomName != RoomName)
                    {
                        HasPropertyChanged = true;
                    }
                    break;
                case "Building":
                    if (SelectedRoom.Building != Building)
                    {
                        HasPropertyChanged = true;
                    }
                    break;
                case "Location":
                    if (SelectedRoom.Location != Location)
                    {
                        HasPropertyChanged = true;
                    }
                    break;
                case "SelectedRoom":
                    // Changing selection reloads the fields, preferring a pending edited copy over
                    // the stored row.
                    UpdateView(SelectedRoom);
                    break;
            }
        }

        #endregion //Methods

        #region Commands

        /// <summary>Add Room Command</summary>
        public ICommand AddRoomCommand { get; set; }

        /// <summary>AddRoomCommand CanExecute</summary>
        /// <param name="parameter">Method parameter</param>
        /// <returns>Always true</returns>
        protected bool AddRoomCanExecute(object parameter)
        {
            return true;
        }

        /// <summary>Add Room CommandExecute</summary>
        /// <param name="parameter">Method parameter</param>
        protected void AddRoomExecute(object parameter)
        {
            // Create new room entry
            // Rooms added but not yet applied count too, so each new room gets its own ref.
            var room = new RoomLocation() { RoomName = "new", RoomRef = RoomLocations.RoomRef(Math.Max(_roomLocations.MaxRoomRefID(), 1) + RoomList.Count(x => x.ID < 0)) };
            // New rooms go to the top of the list and are selected so they can be edited at once;
            // they are saved only through Apply.
            RoomList.Insert(0, room);
            SelectedRoom = room;
        }

        /// <summary>ApplyCommand CanExecute</summary>
        /// <param name="parameter">Method parameter</param>
        /// <returns>True if the command can execute otherwise false</returns>
        protected override bool ApplyCanExecute(object parameter)
        {
            return ApplyData;
        }

        /// <summary>ApplyExecute Command Method</summary>
        /// <param name="parameter">Method parameter</param>
        protected override void ApplyExecute(object parameter)
        {
            // Apply invoked from closing writes every pending row without refreshing the list.
            if ("CloseExecute" == parameter?.ToString())
            {
                // Save everything
                foreach (var key in _rowsChanged.Keys)
                {
                    _roomLocations.SetItem(_rowsChanged[key]);
                }
            }
            else
            {    // Set all stored rows and update key to new key entry of the current row.
                // Ordinary Apply saves only when the current room has pending changes, but then
                // writes all pending rows.
                if (_rowsChanged.ContainsKey(RoomRef))
                {    // Save current room reference
                    var key = RoomRef;

                    // Save the changes
                    foreach (var value in _rowsChanged.Values)
                    {
                        var id = _roomLocations.SetItem(value);
                        if (value.RoomRef == key)
                        {
                            // Captures the ID assigned on saving so a newly added room keeps its
                            // database identity.
                            ID = id;
                        }
                    }
                    _rowsChanged.Clear();

                    // Update screen and selection
                    RoomList = new ObservableCollection<RoomLocation>(_roomLocations.GetItems().OrderBy(x => x.RoomName));
                    // The list is reloaded from the database and the previously edited room is
                    // reselected by its reference.
                    SelectedRoom = RoomList.FirstOrDefault(x => x.RoomRef == key);
                }
            }
            base.ApplyExecute(parameter);
        }

        /// <summary>CloseCommand CanExecute</summary>
        /// <param name="parameter">Method parameter</param>
        protected override bool CloseCanExecute(object parameter)
        {
            // Close is always possible; pending rows are saved on the way out.
            return true;
        }

        #endregion //Commands

        #region Functions

        /// <summary>Check to see if the room location has changed</summary>
        /// <param name="room">Room location to check</param>
        /// <returns>True if the room location has changed</returns>
        private bool HasRoomChanged(RoomLocation room)
        {
            if (room == null)
            {
                // With nothing selected, the pending state of other rows still decides the result.
                return (_rowsChanged.Count > 0);
            }

            // Comparing every field against the stored row means editing a value back to its
            // original clears the pending entry.
            // A room not stored yet is always a change, so it is saved without being edited.
            if (room.ID >= 0 &&
                room.ID == ID &&
                room.RoomRef == RoomRef &&
                room.RoomName == RoomName &&
                room.Building == Building &&
                room.Location == Location)
            {    // No changes, ensure it is removed from the collection
                if (_rowsChanged.ContainsKey(room.RoomRef))
                {
                    _rowsChanged.Remove(room.RoomRef);
                }

                return (_rowsChanged.Count > 0);
            }

            // Room location changed, update the collection
            if (!_rowsChanged.ContainsKey(room.RoomRef))
            {    // Add the room as base data
                _rowsChanged.Add(room.RoomRef, room);
            }

            // Update room location entry with changed data
            _rowsChanged[room.RoomRef] = NewRoom;
            return true;
        }

        #endregion //Functions

        #region DataView Interface

        /// <summary>Update the view of rooms</summary>
        public override void UpdateView()
        {
            RoomList = new ObservableCollection<RoomLocation>(
                _roomLocations.Data.ToList().OrderBy(x => x.RoomName));

            if (SelectedRoom == null)
            {
                // The first room is selected only when none was, so reloading keeps the existing
                // selection.
                SelectedRoom = RoomList.Count > 0 ? RoomList.First() : null;
            }
        }

        /// <summary>Update the view of the selected room</summary>
        /// <param name="room">Selected room</param>
        private void UpdateView(RoomLocation room)
        {
            // Update based on selected room
            if (room == null)
            {
                // A blank room clears the fields; it also gets a newly generated reference below.
                room = new RoomLocation();
            }
            else if (_rowsChanged.ContainsKey(room.RoomRef))
            {    // Get temp created room entry, not yet applied.
                room = _rowsChanged[room.RoomRef];
            }

            ID = room.ID;
            // Rooms without a reference are given a new one so pending changes have a dictionary
            // key.
            RoomRef = string.IsNullOrEmpty(room.RoomRef) ? _roomLocations.NewRoomRef() : room.RoomRef;
            RoomName = room.RoomName;
            Building = room.Building;
            Location = room.Location;
        }

        /// <summary>Get new room location entry</summary>
        private RoomLocation NewRoom
        {
            get
            {
                return new RoomLocation()
                {
                    ID = ID,
                    RoomRef = RoomRef,
                    RoomName = RoomName,
                    Building = Building,
                    Location = Location
                };
            }
        }

        /// <summary>Is the room reference read only</summary>
        public bool IsReadOnlyRoomRef
        {
            get { return true; }
        }

        /// <summary>Collection of room locations</summary>
        public ObservableCollection<RoomLocation> RoomList
        {
            get { return GetValue<ObservableCollection<RoomLocation>>("RoomList"); }
            set { SetValue("RoomList", value); }
        }

        /// <summary>Selected room item</summary>
        public RoomLocation SelectedRoom
        {
            get { return GetValue<RoomLocation>("SelectedRoom"); }
            set { SetValue("SelectedRoom", value); }
        }

        /// <summary>ID of the data item</summary>
        public int ID
        {
            get { return GetValue<int>("ID"); }
            set { SetValue("ID", value); }
        }

        /// <summary>Reference to the room</summary>
        public string RoomRef
        {
            get { return Getstring("RoomRef"); }
            set { SetValue("RoomRef", value); }
        }

        /// <summary>Name of the room</summary>
        public string RoomName
        {
            get { return Getstring("RoomName"); }
            set { SetValue("RoomName", value); }
        }

        /// <summary>Name of the building</summary>
        public string Building
        {
            get { return Getstring("Building"); }
            set { SetValue("Building", value); }
        }

        /// <summary>Name of the location</summary>
        public string Location
        {
            get { return Getstring("Location"); }
            set { SetValue("Location", value); }
        }

        #endregion //Properties
    }
}
