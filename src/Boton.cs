// The result panel's buttons, as BotonesResultado tells them apart.
public enum Boton {menu, repetir, siguiente}
