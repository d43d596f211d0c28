/*
 * A single-precision complex value with an exponential and addition, subtraction and
 * multiplication operators. Each operation returns a new Complex and leaves its operands
 * unchanged, though the public fields can still be changed in place. Exp works in double and casts
 * the results to float. A null operand throws NullReferenceException.
 */
using System;

namespace PRIVARIA
{
    /// <summary>
    /// A single-precision complex number for DSP's FFTs.
    /// </summary>
    public class Complex
    {
        public float real;
        public float imag;

        /// <summary>
        /// Leaves both parts at 0, giving 0 + 0i.
        /// </summary>
        public Complex() { }

        public Complex(float real, float imag)
        {
            this.real = real;
            this.imag = imag;
        }

        /// <summary>
        /// e^z = e^real · (cos imag + i·sin imag).
        /// </summary>
        public static Complex Exp(Complex z)
        {
            // For example, Exp(0, π) gives e = 1 and about (-1, 0), with a small float rounding
            // error in the imaginary part.
            float e = (float)Math.Exp(z.real);
            return new Complex(e * (float)Math.Cos(z.imag), e * (float)Math.Sin(z.imag));
        }

        public static Complex operator +(Complex a, Complex b) => new Complex(a.real + b.real, a.imag + b.imag);

        public static Complex operator -(Complex a, Complex b) => new Complex(a.real - b.real, a.imag - b.imag);

        public static Complex operator *(Complex a, Complex b) =>
            new Complex(a.real * b.real - a.imag * b.imag, a.real * b.imag + a.imag * b.real);
    }
}
