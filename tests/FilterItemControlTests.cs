namespace Tests { }
