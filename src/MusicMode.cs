public enum MusicMode { Unset, Menu, Game };
