/*
 * Wraps an int array so it can travel as one object.
 */
using UnityEngine;

namespace Client {
    public class Metagems {
        public int[] Metagem;
    }
}
