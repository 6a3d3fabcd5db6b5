public class Easing {
    public Easing() {}



    // Quadratic easing in/out - decelerating to zero velocity
    public static double QuadEaseInOut(double t, double b, double c, double d){
        if ((t/=d/2) < 1) return c/2*t*t + b;
        return -c/2 * ((--t)*(t-2) - 1) + b;
    }
}
