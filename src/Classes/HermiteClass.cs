using UnityEngine;

/// <summary>
/// Cubic Hermite interpolation: s = 0 gives p1 and s = 1 gives p2, with t1 and t2 as the end
/// tangents. At s = 0.5 the weights are 0.5, 0.5, 0.125 and -0.125. Values of s outside 0..1
/// extrapolate.
/// </summary>
class HermiteClass 
{

 public static Vector2 hermiteCurveFit(Vector2 p1, Vector2 p2, Vector2 t1, Vector2 t2, float s) 
   {
            float  s2 = s*s;
            float  s3 = s2*s;
            float  h1 = 2.0f*s3 - 3.0f*s2 + 1.0f;          // calculate basis function 1
            float  h2 = -2.0f*s3 + 3.0f*s2;                // calculate basis function 2
            float  h3 = s3 - 2.0f*s2 + s;                 // calculate basis function 3
            float  h4 = s3 - s2;                          // calculate basis function 4
            Vector2 p = h1*p1 +                    // multiply and sum all functions
                        h2*p2 +                    // together to build the interpolated
                        h3*t1 +                    // point along the curve.
                        h4*t2;
            return p;
		}

    /// <summary>
    /// Same basis as the Vector2 overload, applied to Vector3.
    /// </summary>
    public static Vector3 hermiteCurveFit(Vector3 p1, Vector3 p2, Vector3 t1, Vector3 t2, float s)
    {
        float s2 = s * s;
        float s3 = s2 * s;
        float h1 = 2.0f * s3 - 3.0f * s2 + 1.0f;          // calculate basis function 1
        float h2 = -2.0f * s3 + 3.0f * s2;                // calculate basis function 2
        float h3 = s3 - 2.0f * s2 + s;                 // calculate basis function 3
        float h4 = s3 - s2;                          // calculate basis function 4

        Vector3 p = h1 * p1 +                    // multiply and sum all functions
                    h2 * p2 +                    // together to build the interpolated
                    h3 * t1 +                    // point along the curve.
                    h4 * t2;

        return p;
    }

}
