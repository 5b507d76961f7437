// The way a camera button turns the camera's pivot.
public enum Directions {izquierda, derecha}
