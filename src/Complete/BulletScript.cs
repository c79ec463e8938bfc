/*
 * Arms a bullet in OnSpawned, and the first collision while armed applies damage chosen by the tag
 * of what was struck. StopBullet then puts the rigidbody to sleep, hides the mesh and disarms the
 * bullet. The damage amount always comes from the EnemyManager stored in _shooter.
 */
using UnityEngine;

namespace Complete
{
    public class BulletScript : MonoBehaviour
    {
        public LayerMask m_GringoMask;                        
        public float m_MaxLifeTime = 2f;
        public ParticleSystem m_OtherHitParticles;
        

        /// <summary>
        /// Guards OnCollisionEnter so that only the first qualifying hit after OnSpawned deals
        /// damage; StopBullet clears it.
        /// </summary>
        private bool active;
		public EnemyManager _shooter;
		
        void OnSpawned()
        {
            active = true;
            GetComponent<MeshRenderer>().enabled = true;
        }
		
        void OnCollisionEnter(Collision collision)
		{
			// If the bullet collides with anything...
            if(active)
            {
                // An enemy hit counts whether the collider or its direct parent carries the tag.
                // Hitting the shooter's own EnemyManager returns early, so the bullet stays active
                // and visible. Other enemies take ten times shootDamage: with shootDamage 3 an
                // enemy loses 30, while the other tagged targets below lose 3.
                if((collision.transform.parent != null && collision.transform.parent.gameObject.tag == "Enemy") || collision.gameObject.tag == "Enemy")
                {
                    if(_shooter != collision.gameObject.GetComponentInParent<EnemyManager>())
                        collision.gameObject.GetComponentInParent<EnemyManager>().Damage(_shooter.shootDamage*10);
                    else
                        return;
                }
                else if(collision.gameObject.tag == "Gringo")
                {
                    collision.gameObject.GetComponent<GringoUpdate>().Damage(_shooter.shootDamage);
                }
                else if(collision.gameObject.tag == "Magnet")
                {
                    collision.transform.parent.gameObject.GetComponent<MagnetMngr>().Damage(_shooter.shootDamage);
                }
                else if(collision.gameObject.tag == "GringoVehicleHitter")
                {
                    collision.gameObject.GetComponentInParent<GringoUpdate>().Damage(_shooter.shootDamage);
                }
                else
                {
                    // ... play the other hit particles.
                    m_OtherHitParticles.Play();
                }
				
                StopBullet();
            }
        }

        void StopBullet()
        {
            // Stop the bullet rigidbody from moving
            GetComponent<Rigidbody>().Sleep();
            // Turn off bullet renderer
            GetComponent<MeshRenderer>().enabled = false;

            active = false;
        }


    }
}
