/*
 * Handles one thrown cat that has to land on a podium or on the growing cat tower. setForce
 * launches it, and OnCollisionEnter2D sorts each hit by the other object's tag. Only the first cat
 * on the podium starts the tower. Later cats that hit a tower cat while flying are parented to it
 * and lose their own Rigidbody2D. Losing hits set the static IsLost. The static fields (IsLost,
 * HighestCatPosition and the podium count) are shared by all cats, so ResetPodiumCount and Kill
 * are what clear them between attempts.
 */
using UnityEngine;

public class CatScript : MonoBehaviour {

    public static Vector3 HighestCatPosition = Vector3.zero;
    
    public Renderer SpriteRenderer;

    private Rigidbody2D _rigidbody2D;
    
	void Start () {
	    _rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
        _spriteTransform = transform.Find("Sprite");
	}

    private bool _onTower;
    private bool _onBase;
    private bool _isFlying;

    public static bool IsLost = false;

    public float MassFactor = 0.2f;

    private static int s_catPodiumCount = 0;
    private Transform _spriteTransform;

    public static void ResetPodiumCount()
    {
        s_catPodiumCount = 0;
    }

    public static int GetCatPodiumCount()
    {
        return s_catPodiumCount;
    }

    public bool TowerCreationNeeded()
    {
        return _onTower && s_catPodiumCount == 1;
    }

    public bool isOnTower()
    {
        return _onTower;
    }

    public bool isOnBase()
    {
        return _onBase;
    }

    public bool isFlying()
    {
        return _isFlying;
    }

    /// <summary>
    /// This does nothing once the rigidbody has been removed by joining the tower. Horizontal force
    /// is cut to 75%: (4,10) becomes (3,10), with a magnitude of about 10.44, so 0.704 is passed to
    /// PlaySound.
    /// </summary>
    public void setForce(Vector2 force)
    {
        if(_rigidbody2D == null)
            return;

        force.x *= 0.75f;
       _rigidbody2D.AddForce(force,ForceMode2D.Impulse);
       _isFlying = true;

       AudioPlayer.GetInstance().PlaySound("meeow", 0.6f + force.magnitude / 100.0f);
    }

    public void rotate(float angle)
    {
        _spriteTransform.Rotate(0,0,angle);
    }

	// Update is called once per frame
	void Update () {

        // A cat that is still flying is lost once it drifts more than 5 units from x = 0.
        if (_isFlying)
        {
            if(transform.position.x > 5.0f || transform.position.x < -5.0f)
            {
                IsLost = true;
            }
        }
	
	}

    void OnCollisionEnter2D(Collision2D collider)
    {
        


        // Ground is checked before _onTower, so a cat already on the tower that falls to the
        // ground still ends the attempt.
        if(collider.gameObject.tag == "Ground")
        {
            AudioPlayer.GetInstance().PlaySound("catLandedGround", 1.0f);
            IsLost = true;
            return;
        }

        // Once a cat is on the tower, it ignores every other hit.
        if(_onTower)
        {
            return;
        }

        if(collider.gameObject.tag == "Podium")
        {
            HandleCollisionWithPodium(collider);
        }
        else if(collider.gameObject.tag == "Cat" )
        {
            HandleCollisionWithCatTower(collider);
        }
        else if(collider.gameObject.tag == "Plattform")
        {
            HandleCollisionWithBase(collider);
        }
        else
        {
            // Any tag not handled above counts as a loss.
            IsLost = true;
        }
        
    }

    private void SetCatOnTower()
    {
        AudioPlayer.GetInstance().PlaySound("catLanded", 1.0f);

        _onTower = true;
        RaiseScore();

        HighestCatPosition = this.gameObject.transform.position;

        // Moves the cat to the "Tower" layer, which Unity's layer collision settings then apply
        // to.
        gameObject.layer = LayerMask.NameToLayer("Tower");
    }

    private void HandleCollisionWithCatTower(Collision2D collider)
    {
        // A cat that has not been launched, for example one resting on the base, loses when it
        // touches the tower.
        if(!_isFlying)
        {
            IsLost = true;
            return;
        }

        if(_rigidbody2D != null)
        {
            this.transform.parent = collider.transform;
            
            // Expects the cat it hit to have a Rigidbody2D. With mass 1 and MassFactor 0.2, that
            // parent gains 0.2 mass.
            this.transform.parent.gameObject.GetComponent<Rigidbody2D>().mass += _rigidbody2D.mass * MassFactor;

            Destroy(_rigidbody2D);
            _rigidbody2D = null;
        }

        SetCatOnTower();
        
    }

    private void HandleCollisionWithPodium(Collision2D collider)
    {
        // The count is static, so it only goes back to zero through ResetPodiumCount. A second cat
        // reaching the podium makes the count 2 and counts as a loss.
        s_catPodiumCount++;
        if (s_catPodiumCount == 1)
        {
            gameObject.GetComponent<Rigidbody2D>().freezeRotation = false;
            SetCatOnTower();
        }
        else
        {
            IsLost = true;
        }
    }

    private void HandleCollisionWithBase(Collision2D collider)
    {
        // Clearing _isFlying here means a later touch on the tower from this cat counts as a loss.
        _onBase = true;
        _isFlying = false;
    }

    private void RaiseScore()
    {
        ScoreManager.Instance.IncreaseScore();
        Podest.Instance.IncreaseCounter();
    }

    public void Kill()
    {
        transform.parent = null;
        BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();
        box.enabled = false;
        // Only cats that are visible are thrown upward with a random impulse. The collider is off,
        // so the cat falls through everything. Hidden cats are just detached.
        if (SpriteRenderer.isVisible)
        {
            if (_rigidbody2D == null)
            {
                _rigidbody2D =(Rigidbody2D) gameObject.AddComponent(typeof(Rigidbody2D));
            }
            _rigidbody2D.mass = 7;
            Vector2 force;
            force.y = Random.Range(15.0f, 20.0f);
            force.x = Random.Range(-10f, 10f);
            _rigidbody2D.AddForce(force,ForceMode2D.Impulse);
            
        }

        HighestCatPosition = Vector3.zero;

        IsLost = false;
    }
}
