public enum RotationAxis { X, Y, Z };
