/*
 * ShareCallback is a delegate that takes no arguments and returns nothing.
 */
using UnityEngine;

namespace NatShareU {
    public delegate void ShareCallback();
}
