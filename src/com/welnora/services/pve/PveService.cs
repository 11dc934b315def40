/*
 * Declares a MonoBehaviour with only an empty constructor.
 */
using UnityEngine;

namespace com.welnora.services.pve{
public class PveService : MonoBehaviour {
		public PveService() {
		}
	}
}
