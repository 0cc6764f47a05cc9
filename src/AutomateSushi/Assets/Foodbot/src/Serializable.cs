// Namespace the Foodbot files import (using GameName.Serializable;); none of their names comes from it.
namespace GameName.Serializable {
}
